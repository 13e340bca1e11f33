/*
 * Holds a serializable snapshot of a LayoutSplit: its two child models, their sizes and its
 * orientation. The constructor captures a live split by calling ToModel on each child, and ToItem
 * builds a new LayoutSplit from this snapshot.
 */
using System;
using System.Xml.Serialization;
using Veltabex.Wpf.Controls;

namespace Veltabex.Wpf.Models
	{
	[Serializable]
	public class LayoutSplitModel : ILayoutItemModel
		{
		//===================================================================
		public ILayoutItemModel FirstModel { get; set; }
		public ILayoutItemModel SecondModel { get; set; }
		public double FirstSize { get; set; }
		public double SecondSize { get; set; }
		public LayoutSplitOrientation Orientation { get; set; }


		//===================================================================
		public LayoutSplitModel() {}
		public LayoutSplitModel(Controls.LayoutSplit item)
			{
			// A missing child leaves the matching model property null.
			if (item.First != null)
				FirstModel = item.First.ToModel();

			if (item.Second != null)
				SecondModel = item.Second.ToModel();

			// Only the numbers are kept; LayoutSplit restores them as star sizes.
			FirstSize = item.FirstSize.Value;
			SecondSize = item.SecondSize.Value;
			Orientation = item.Orientation;
			}


		//===================================================================
		public LayoutItem ToItem()
			{
			return new LayoutSplit(this);
			}
		}
	}
