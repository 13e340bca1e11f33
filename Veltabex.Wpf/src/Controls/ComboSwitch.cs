/*
 * Turns a ComboBox into a click-to-cycle switch. When the template is applied, the control
 * attaches a PreviewMouseDown handler to the element named ContentBorder. Each press on that
 * element selects the next item that is not a ComboSwitchItem with IsIgnored set, wrapping from
 * the last item to the first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Veltabex.Wpf.Controls
{
	public class ComboSwitch : ComboBox
	{
		static ComboSwitch()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboSwitch), new FrameworkPropertyMetadata(typeof(ComboSwitch)));
		}

		private UIElement _contentOuter = null;
		/// <summary>
		/// A plain flag with no callback, defaulting to true; this class never reads it, so it
		/// takes effect only where a template or style binds it.
		/// </summary>
		public static readonly DependencyProperty IsDropDownProperty = DependencyProperty.Register("IsDropDown", typeof(Boolean), typeof(ComboSwitch), new PropertyMetadata(true));

		public Boolean IsDropDown
		{
			get { return (Boolean)GetValue(IsDropDownProperty); }
			set { SetValue(IsDropDownProperty, value); }
		}

		public static readonly DependencyProperty PanelProperty = DependencyProperty.Register("Panel", typeof(Object), typeof(ComboSwitch), new PropertyMetadata(null));

		public Object Panel
		{
			get { return (Object)GetValue(PanelProperty); }
			set { SetValue(PanelProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if (_contentOuter != null)
			{
				_contentOuter.PreviewMouseDown -= ContentOuter_MouseDown;
			}

			// Replaces the old handler target, because a re-applied template brings a new
			// ContentBorder element.
			_contentOuter = Template.FindName("ContentBorder", this) as UIElement;

			if (_contentOuter != null)
			{
				_contentOuter.PreviewMouseDown += ContentOuter_MouseDown;
			}
		}

		/// <summary>
		/// Handles the mouse down event on the content border component
		/// </summary>
		/// <param name="sender">the event sender</param>
		/// <param name="e">the event arguments</param>
		void ContentOuter_MouseDown(object sender, MouseButtonEventArgs e)
		{
			int ix = SelectedIndex;

			int count = Items.Count;
			for (int i = 0; i < count; i++)
			{
				// Steps forward with wraparound. With 3 items, index 2 goes to 0, and no selection
				// (-1) starts at 0.
				ix = (ix + 1) % count;

				var itm = Items[ix] as ComboSwitchItem;

				// Items that are not ComboSwitchItem are never skipped. If every item is ignored,
				// the selection stays unchanged, and an empty list does nothing.
				if (itm == null || !itm.IsIgnored)
				{
					SelectedIndex = ix;
					return;
				}
			}
		}
	}

	public class ComboSwitchItem
	{
		public String Name
		{
			get;
			set;
		}

		public Boolean IsIgnored
		{
			get;
			set;
		}

		public override string ToString()
		{
			// Falls back to the type name when Name is null or empty.
			if (!String.IsNullOrEmpty(Name)) { return Name; }
			
			return base.ToString();
		}
	}
}
