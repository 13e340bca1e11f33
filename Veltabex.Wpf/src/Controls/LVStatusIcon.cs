/*
 * Toggle button used as a status icon inside a ListView row. It tracks its nearest ListViewItem
 * ancestor to know when the row is hovered, spins while checked, and pulses its opacity while the
 * row is hovered and no other state applies. EffectiveState is recomputed after every change to
 * State, IsChecked or row hover. An explicit State takes precedence over Checked, and Checked over
 * MouseOver.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Veltabex.Wpf.Controls
{
    public class LVStatusIcon : ToggleButton
    {
        #region Dependency Properties & CLR Properties

        /// <summary>
        /// Nearest ListViewItem ancestor, whose hover drives IsItemMouseOver; null when the icon is
        /// not inside a row.
        /// </summary>
        public ListViewItem Item { get; protected set; }

        public Path Path
        {
            get { return (Path)GetValue(PathProperty); }
            set { SetValue(PathProperty, value); }
        }

        /// <summary>
        /// Represents the explicit state of a LVStatusIcon
        /// </summary>
        public string State
        {
            get { return (string)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        /// <summary>
        /// Represents the calculated state of a LVStatusIcon (this can be an implicit state)
        /// </summary>
        public string EffectiveState
        {
            get { return (string)GetValue(EffectiveStateProperty); }
            protected set { SetValue(EffectiveStatePropertyKey, value); }
        }

        public bool IsItemMouseOver
        {
            get { return (bool)GetValue(IsItemMouseOverProperty); }
            protected set { SetValue(IsItemMouseOverPropertyKey, value); }
        }

        public static readonly DependencyProperty PathProperty =
          DependencyProperty.Register("Path", typeof(Path), typeof(LVStatusIcon), new PropertyMetadata(null));

        /// <summary>
        /// Represents the explicit state of a LVStatusIcon
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(string), typeof(LVStatusIcon), new PropertyMetadata(OnStateChanged));

        /// <summary>
        /// Read-only to callers; only SetEffectiveState writes it, through this key.
        /// </summary>
        private static readonly DependencyPropertyKey EffectiveStatePropertyKey =
            DependencyProperty.RegisterReadOnly("EffectiveState", typeof(string), typeof(LVStatusIcon), new PropertyMetadata());

        /// <summary>
        /// Represents the calculated state of a LVStatusIcon (this can be an implicit state)
        /// </summary>
        public static readonly DependencyProperty EffectiveStateProperty =
            EffectiveStatePropertyKey.DependencyProperty;

        /// <summary>
        /// Written only by the row's enter and leave handlers.
        /// </summary>
        private static readonly DependencyPropertyKey IsItemMouseOverPropertyKey =
            DependencyProperty.RegisterReadOnly("IsItemMouseOver", typeof(bool), typeof(LVStatusIcon), new PropertyMetadata());

        public static readonly DependencyProperty IsItemMouseOverProperty =
            IsItemMouseOverPropertyKey.DependencyProperty;

        #endregion Dependency Properties & CLR Properties

        /// <summary>
        /// Pulse animation on Opacity while the row is hovered; null when none is running.
        /// </summary>
        private DoubleAnimation _opacityAnim;
        /// <summary>
        /// Spin transform, present only while the rotation runs.
        /// </summary>
        private RotateTransform _rotation;

        static LVStatusIcon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LVStatusIcon), new FrameworkPropertyMetadata(typeof(LVStatusIcon)));
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            // If this control ends up being lost (reference count == 0), this will result in a memory leak.
            if (Item != null)
            {
                Item.MouseEnter -= Item_MouseEnter;
                Item.MouseLeave -= Item_MouseLeave;
            }

            // The handlers move from the previous row to the new one so that a single row drives
            // hover. The search starts from this control each time the visual parent changes.
            Item = TreeHelper.FindVisualParent<ListViewItem>(this);

            if (Item != null)
            {
                Item.MouseEnter += Item_MouseEnter;
                Item.MouseLeave += Item_MouseLeave;
            }

            base.OnVisualParentChanged(oldParent);
        }

        private void Item_MouseEnter(object sender, MouseEventArgs e)
        {
            // The pulse starts only when no explicit State is set, the icon is not checked and the
            // row is not already hovered. It fades between 0.3 and full opacity over 950 ms and
            // reverses, forever.
            if (EffectiveState == null)
            {
                _opacityAnim = new DoubleAnimation() { From = 0.3, To = 1, Duration = TimeSpan.FromMilliseconds(950), RepeatBehavior = RepeatBehavior.Forever, AutoReverse = true };
                BeginAnimation(OpacityProperty, _opacityAnim);
            }

            IsItemMouseOver = true;
            SetEffectiveState();
        }

        private void Item_MouseLeave(object sender, MouseEventArgs e)
        {
            if (_opacityAnim != null)
            {
                // Passing null removes the animation, so Opacity returns to its base value.
                BeginAnimation(OpacityProperty, null);
                _opacityAnim = null;
            }

            IsItemMouseOver = false;
            SetEffectiveState();
        }

        private static void OnStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Any change to State, including back to null, recomputes the effective state.
            var icon = d as LVStatusIcon;

            if (icon != null)
            {
                icon.SetEffectiveState();
            }
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            // All three toggle transitions route here to start or stop the spin and refresh the
            // state.
            this.OnStateChanged();
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            this.OnStateChanged();
        }

        protected override void OnIndeterminate(RoutedEventArgs e)
        {
            base.OnIndeterminate(e);
            this.OnStateChanged();
        }

        protected void OnStateChanged()
        {
            // Only true counts as checked; indeterminate (null) stops the spin, as unchecked does.
            if (this.IsChecked == true)
            {
                if (_rotation == null)
                {
                    // The center comes from the size at the moment the spin starts and is not
                    // updated on a later resize.
                    _rotation = new RotateTransform()
                    {
                        CenterX = this.ActualWidth / 2,
                        CenterY = this.ActualHeight / 2,
                    };

                    // Animates the angle to 360 over 850 ms and repeats forever, one full turn per
                    // cycle.
                    var rotationAnim = new DoubleAnimation(360, TimeSpan.FromMilliseconds(850)) { RepeatBehavior = RepeatBehavior.Forever };

                    this.RenderTransform = _rotation;
                    _rotation.BeginAnimation(RotateTransform.AngleProperty, rotationAnim);
                }
            }
            else
            {
                if (_rotation != null)
                {
                    _rotation.BeginAnimation(RotateTransform.AngleProperty, null);
                    _rotation = null;
                }
            }
            SetEffectiveState();
        }

        private void SetEffectiveState()
        {
            // Precedence: a non-null State wins whatever else holds. With State null, a checked
            // and hovered icon gives "Checked", an unchecked hovered one gives "MouseOver", and
            // otherwise the result is null.
            string effectiveState = this.State ?? (this.IsChecked == true ? "Checked" : (this.IsItemMouseOver ? "MouseOver" : null));

            if (effectiveState != this.EffectiveState)
            {
                this.EffectiveState = effectiveState;
            }
        }
    }
}
