/*
 * A progress bar drawn by splitting the two columns of the template's PART_Indicator Grid into
 * star widths that follow Value's position between Minimum and Maximum. Any change of Value,
 * Minimum or Maximum recomputes both widths through SetColWidth, and OnApplyTemplate recomputes
 * them once the columns are found; before that, SetColWidth returns without doing anything. For
 * Minimum 0, Maximum 200 and Value 50, the columns become 25* and 75*.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Veltabex.Wpf.Controls
{
    [TemplatePart(Name = "PART_Indicator", Type = typeof(Grid))]
    public class ProgressBarEx : ContentControl
    {
        /// <summary>
        /// The filled and remaining columns, in that order; null until a template with a valid
        /// PART_Indicator has been applied.
        /// </summary>
        private Grid _indicator;
        private ColumnDefinition _col1;
        private ColumnDefinition _col2;

        #region DependencyProperty

        public static readonly DependencyProperty ValueProperty;
        public static readonly DependencyProperty MinimumProperty;
        public static readonly DependencyProperty MaximumProperty;

        #endregion DependencyProperty

        #region Properties

        /// <summary>
        /// Gets or sets the Value
        /// </summary>
        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Gets or sets the Minimum
        /// </summary>
        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        /// <summary>
        /// Gets or sets the Maximum
        /// </summary>
        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        #endregion Properties


        static ProgressBarEx()
        {
            // The defaults give a range of 0 to 100 and start the bar empty.
            ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double), typeof(ProgressBarEx), new PropertyMetadata(0.0, new PropertyChangedCallback(OnValueChanged)));
            MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(ProgressBarEx), new PropertyMetadata(0.0, new PropertyChangedCallback(OnMaximumChanged)));
            MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(ProgressBarEx), new PropertyMetadata(100.0, new PropertyChangedCallback(OnMaximumChanged)));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ProgressBarEx), new FrameworkPropertyMetadata(typeof(ProgressBarEx)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _indicator = Template.FindName("PART_Indicator", this) as Grid;
            // The PART_Indicator Grid is optional; when present it must have exactly two columns:
            // filled and remaining.
            if (_indicator == null || _indicator.ColumnDefinitions.Count != 2)
            {
                _indicator = null;
                return;
            }
            _col1 = _indicator.ColumnDefinitions[0];
            _col2 = _indicator.ColumnDefinitions[1];
            SetColWidth();
        }

        private void SetColWidth()
        {
            if (_col1 == null || _col2 == null)
            {
                return;
            }
            // Value becomes a percentage of the range, and a range of zero or less gives 0. A
            // Value below Minimum gives a negative percentage and one above Maximum gives more
            // than 100; both are clamped on the next line, as is NaN from a NaN input.
            double max = Maximum - Minimum;
            double pos = (Value - Minimum);
            double value = max > 0 ? (pos / max) * 100 : 0;

            value = double.IsNaN(value) ? 0 : value < 0 ? 0 : value > 100 ? 100 : value;

            // The two star widths always add up to 100, so the first column's share of the Grid
            // equals the percentage; for example, 30 gives 30* and 70*.
            _col1.Width = new GridLength(value, GridUnitType.Star);
            _col2.Width = new GridLength((100 - value), GridUnitType.Star);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Runs on each Value change; until the columns exist, SetColWidth returns without
            // effect.
            ProgressBarEx bar = d as ProgressBarEx;
            if (bar != null)
            {
                bar.SetColWidth();
            }
        }

        /// <summary>
        /// Also the callback of Minimum, so a change of either end of the range updates the bar.
        /// </summary>
        private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
             ProgressBarEx bar = d as ProgressBarEx;
            if (bar != null)
            {
                bar.SetColWidth();
            }
        }
    }
}
