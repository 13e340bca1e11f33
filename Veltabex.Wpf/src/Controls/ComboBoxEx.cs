/*
 * Keeps the stock ComboBox look and changes how the End and Home keys behave in the editable text
 * box. When the template is applied, the handler moves from the previous PART_EditableTextBox to
 * the new one. End and Home then move the caret to the end or start of the text, scroll it into
 * view, and mark the key as handled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Veltabex.Wpf.Controls
{
	public class ComboBoxEx : ComboBox
	{
		private TextBox _textBox;

		static ComboBoxEx()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxEx), new FrameworkPropertyMetadata(typeof(ComboBox)));
		}

		public ComboBoxEx()
			: base()
		{

		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// Unhooks the previous text box first so that re-applying the template never leaves
			// two handlers attached.
			Detach();
			_textBox = Template.FindName("PART_EditableTextBox", this) as TextBox;
			Attach();
		}

		private void Attach()
		{
			if (_textBox != null)
			{
				_textBox.PreviewKeyDown += new KeyEventHandler(_textBox_KeyDown);
			}
		}

		private void Detach()
		{
			if (_textBox != null)
			{
				// A new delegate still removes the earlier one because delegates compare equal by
				// target and method.
				_textBox.PreviewKeyDown -= new KeyEventHandler(_textBox_KeyDown);
			}
		}

		void _textBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.End)
			{
				if(_textBox.Text != null)
				{
					_textBox.CaretIndex = _textBox.Text.Length;
					_textBox.ScrollToHorizontalOffset(Double.MaxValue);
				}
				
				// Marked handled even when Text is null, so the key never reaches the ComboBox.
				e.Handled = true;
				return;
			}

			if (e.Key == Key.Home)
			{
				if (_textBox.Text != null)
				{
					_textBox.CaretIndex = 0;
					_textBox.ScrollToHorizontalOffset(0);
				}

				e.Handled = true;
				return;
			}
		}
	}

}
