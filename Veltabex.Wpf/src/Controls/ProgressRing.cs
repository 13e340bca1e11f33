/*
 * A content control that holds Value, Minimum and Maximum as dependency properties and keeps a
 * reference to the Grid named PART_Indicator in its applied template. Its look comes from the
 * default style keyed to the ProgressRing type; the class code itself computes nothing from the
 * values.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Veltabex.Wpf.Controls
{
    [TemplatePart(Name = "PART_Indicator", Type = typeof(Grid))]
    public class ProgressRing : ContentControl
    {
        /// <summary>
        /// Null when the applied template has no element of that name or that element is not a
        /// Grid; replaced each time a template is applied.
        /// </summary>
        private Grid _indicator;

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


        static ProgressRing()
        {
            // All three default to 0.0, so Minimum and Maximum start out equal; only Value and
            // Maximum are registered with change callbacks.
            ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double), typeof(ProgressRing), new PropertyMetadata(0.0, new PropertyChangedCallback(OnValueChanged)));
            MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(ProgressRing), new PropertyMetadata(0.0));
            MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(ProgressRing), new PropertyMetadata(0.0, new PropertyChangedCallback(OnMaximumChanged)));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ProgressRing), new FrameworkPropertyMetadata(typeof(ProgressRing)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _indicator = Template.FindName("PART_Indicator", this) as Grid;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
