/*
 * Shows a spinning or idle look by moving between the Spinning and Idle visual states in the
 * SpinStates group. The state is set both when IsSpinning changes and when the template is
 * applied, so a value set before the template exists still takes effect.
 */
using System.Windows;
using System.Windows.Controls;

namespace Veltabex.Wpf.Controls
{
	[TemplateVisualState(Name = "Idle", GroupName = "SpinStates")]
	[TemplateVisualState(Name = "Spinning", GroupName = "SpinStates")]
	public class PageSpinner : ContentControl
	{
		public static readonly DependencyProperty IsSpinningProperty = DependencyProperty.Register("IsSpinning", typeof(bool), typeof(PageSpinner), new PropertyMetadata(false, OnIsSpinningChanged));

		public bool IsSpinning
		{
			get { return (bool)GetValue(IsSpinningProperty); }
			set { SetValue(IsSpinningProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// Until the template exists there are no states to move to, so the current IsSpinning
			// value is applied here.
			UpdateState();
		}

		private static void OnIsSpinningChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((PageSpinner)d).UpdateState();
		}

		private void UpdateState()
		{
			if (IsSpinning)
			{
				// Passing true lets the template animate the change between states.
				VisualStateManager.GoToState(this, "Spinning", true);
			}
			else
			{
				VisualStateManager.GoToState(this, "Idle", true);
			}
		}

		static PageSpinner()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PageSpinner), new FrameworkPropertyMetadata(typeof(PageSpinner)));
		}
	}
}
