/*
 * Serializable pane state; ToItem passes this model to the LayoutPane constructor to build the
 * control.
 */
using System;

namespace Veltabex.Wpf.Models
	{
	[Serializable]
	public class LayoutPaneModel : ILayoutItemModel
		{
        public string ModuleId;
        public string Modules;

        //===================================================================
        public LayoutPaneModel() {}


		//===================================================================
		public Controls.LayoutItem ToItem()
			{
			return new Controls.LayoutPane(this);
			}
		}
	}
