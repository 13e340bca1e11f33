namespace Veltabex.Wpf.Models
	{
	/// <summary>
	/// Saved form of one layout item; builds the item back.
	/// </summary>
	public interface ILayoutItemModel
		{
		Controls.LayoutItem ToItem();
		}
	}
