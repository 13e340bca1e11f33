/*
 * A TextBox whose only change is to look up its default style keyed by its own type instead of
 * TextBox.
 */
using System.Windows;
using System.Windows.Controls;

namespace Veltabex.Wpf.Controls
{
	public class EditableTextBlock : TextBox
	{
		static EditableTextBlock()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(EditableTextBlock), new FrameworkPropertyMetadata(typeof(EditableTextBlock)));
		}

		public EditableTextBlock() : base()
		{

		}
	}
}
