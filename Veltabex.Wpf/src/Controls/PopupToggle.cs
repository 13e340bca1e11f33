/*
 * A header that opens and closes a popup showing Body, with the IsPopupOpen property kept in step.
 * When the template is applied, the control finds PART_Popup and the ToggleButton element and
 * hooks their events. A mouse-down on the toggle either closes an open popup or opens it with
 * StaysOpen set to true. The following mouse-up sets StaysOpen to false so that later clicks
 * elsewhere dismiss it. Popup.Closed resets IsPopupOpen however the popup was closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

namespace Veltabex.Wpf.Controls
{
	/// <summary>
	/// XAML child content is assigned to Body.
	/// </summary>
	[ContentProperty("Body")]
	public class PopupToggle : Selector
	{
		protected Popup Popup { get; set; }
		protected ContentControl ToggleButton { get; set; }

		public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(Object), typeof(PopupToggle), new PropertyMetadata());
		public static readonly DependencyProperty BodyProperty = DependencyProperty.Register("Body", typeof(Object), typeof(PopupToggle), new PropertyMetadata());
		public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register("IsPopupOpen", typeof(Boolean), typeof(PopupToggle), new PropertyMetadata());

		public Object Header
		{
			get { return GetValue(HeaderProperty); }
			set { SetValue(HeaderProperty, value); }
		}

		public Object Body
		{
			get { return GetValue(BodyProperty); }
			set { SetValue(BodyProperty, value); }
		}

		public Boolean IsPopupOpen
		{
			get { return (Boolean)GetValue(IsPopupOpenProperty); }
			set { this.SetValue(IsPopupOpenProperty, value); }
		}

		static PopupToggle()
		{
			//This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
			//This style is defined in themes\generic.xaml
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupToggle), new FrameworkPropertyMetadata(typeof(PopupToggle)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Handlers move from the parts of the previous template to the new ones, so
			// re-applying the template never leaves duplicate subscriptions.
			if (Popup != null)
			{
				Popup.Closed -= Popup_Closed;
			}

			Popup = Template.FindName("PART_Popup", this) as Popup;

			if (Popup != null)
			{
				Popup.Closed += Popup_Closed;
			}

			if (ToggleButton != null)
			{
				ToggleButton.MouseUp -= ToggleBtn_MouseUp;
				ToggleButton.MouseDown -= ToggleBtn_MouseDown;
			}

			ToggleButton = Template.FindName("ToggleButton", this) as ContentControl;

			if (ToggleButton != null)
			{
				ToggleButton.MouseUp += ToggleBtn_MouseUp;
				ToggleButton.MouseDown += ToggleBtn_MouseDown;
			}
		}

		void Popup_Closed(object sender, EventArgs e)
		{
			// Runs for every close, including outside-click dismissal and the toggle press in
			// ToggleBtn_MouseDown.
			IsPopupOpen = false;
		}

		void ToggleBtn_MouseUp(object sender, MouseButtonEventArgs e)
		{
			if(Popup != null){
				// Cleared only after the opening press is released, so the release itself cannot
				// dismiss the popup while outside clicks later can.
				Popup.StaysOpen = false;
			}
		}

		void ToggleBtn_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (Popup == null) { return; }

			if (Popup.IsOpen)
			{
				// IsPopupOpen is cleared through the Closed handler, not here.
				Popup.IsOpen = false;
				return;
			}
			
			Popup.StaysOpen = true;
			Popup.IsOpen = true;
			IsPopupOpen = true;

			// Only the opening press is marked handled; a closing press continues to other
			// handlers.
			e.Handled = true;
		}
	}
}
