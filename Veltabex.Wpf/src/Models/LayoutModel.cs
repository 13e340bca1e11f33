/*
 * Serializable holder for a layout's content: the constructor turns a Controls.Layout's content
 * into its model, and ToItem rebuilds the content item from that model.
 */
using System;
using System.Xml.Serialization;


namespace Veltabex.Wpf.Models
	{
	[Serializable]
	public class LayoutModel : ILayoutItemModel
		{
		//===================================================================
		public ILayoutItemModel ContentModel { get; set; }


		//===================================================================
		public LayoutModel() {}
		public LayoutModel(Controls.Layout item)
		    {
            if(item.Content != null)
                ContentModel = item.Content.ToModel();
            }


		//===================================================================
		public Controls.LayoutItem ToItem()
		    {
		    // Null when no content was captured.
		    return ContentModel?.ToItem();
		    }
		}
	}
