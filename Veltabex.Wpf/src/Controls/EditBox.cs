/*
 * A text box with two keyboard shortcuts and two optional template buttons. Escape (while
 * ResetOnEscKey is true) or the PART_BtnReset button clears Text. Return or the PART_BtnCustom
 * button pushes the current Text through its binding with UpdateSource, which commits it to the
 * source at that moment even when the binding would not otherwise update yet. Both buttons are
 * looked up as PathButton in each applied template, and either may be absent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Veltabex.Wpf.Controls
{
    public class EditBox : TextBox
    {
        static EditBox()
        {
            // Escape clearing is on by default; PlaceholderText is only stored here, and nothing
            // in this class reads it.
            ResetOnEscKeyProperty = DependencyProperty.Register(nameof(ResetOnEscKey), typeof(bool), typeof(EditBox), new PropertyMetadata(true));
            PlaceholderTextProperty = DependencyProperty.Register(nameof(PlaceholderText), typeof(string), typeof(EditBox), new PropertyMetadata("Search..."));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(EditBox), new FrameworkPropertyMetadata(typeof(EditBox)));
        }

        public static readonly DependencyProperty ResetOnEscKeyProperty;
        public static readonly DependencyProperty PlaceholderTextProperty;

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether Value was reset on pressing the "Esc" key. Default value is "true".
        /// </summary>
        public bool ResetOnEscKey
        {
            get => (bool)GetValue(ResetOnEscKeyProperty);
            set => SetValue(ResetOnEscKeyProperty, value);
        }

        /// <summary>
        /// Gets or sets the placeholder text. Default value is "Search...".
        /// </summary>
        public string PlaceholderText
        {
            get => (string)GetValue(PlaceholderTextProperty);
            set => SetValue(PlaceholderTextProperty, value);
        }

        #endregion Properties

        private PathButton _btnReset;
        private PathButton _btnCustom;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Handlers are detached from the previous template's buttons before the new lookup, so
            // a re-applied template leaves no old button still calling into this box.
            if (_btnReset != null)
            {
                _btnReset.Click -= BtnReset_Click;
            }
            _btnReset = Template.FindName("PART_BtnReset", this) as PathButton;
            if (_btnReset != null)
            {
                _btnReset.Click += BtnReset_Click;
            }

            if (_btnCustom != null)
            {
                _btnCustom.Click -= BtnCustom_Click;
            }
            _btnCustom = Template.FindName("PART_BtnCustom", this) as PathButton;
            if (_btnCustom != null)
            {
                _btnCustom.Click += BtnCustom_Click;
            }
        }

        private void BtnReset_Click(object sender, RoutedEventArgs e)
        {
            ResetText();
        }

        private void BtnCustom_Click(object sender, RoutedEventArgs e)
        {
            UpdateSource();
        }

        private void UpdateSource()
        {
            // When Text has no binding, the null-conditional skips the call and Return or the
            // custom button does nothing.
            GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // With ResetOnEscKey false, Escape is not treated specially and goes on to the base
            // handling like any other key.
            if (e.Key == Key.Escape && ResetOnEscKey)
            {
                ResetText();
                e.Handled = true;
            }
            else if (e.Key == Key.Return)
            {
                UpdateSource();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        private void ResetText()
        {
            // Clearing goes through the Text property, so a binding on Text sees the empty string
            // just as it would see typed text.
            Text = "";
        }
    }
}
