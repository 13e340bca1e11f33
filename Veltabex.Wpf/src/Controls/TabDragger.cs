/*
 * Reorders the items of a ListBox by dragging. A left-button press on an item records it in
 * TrackedTabsItem; the first move with the button still down adds this adorner over the list and
 * captures the mouse to it, so later moves arrive in OnMouseMove. There, the item under the
 * pointer is hit-tested and swapped with the tracked item by calling a Move method found on
 * ItemsSource through reflection. Moving above or below the list raises Undocked, and release,
 * lost capture or Dispose end the drag through StopTracking.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Veltabex.Wpf.Controls
{
    public class TabDragger : Adorner
    {
        private ListBox _listBox;

        public static TabDragger Current { get; protected set; }
        public Point PtMouseDown { get; set; }
        public ListBoxItem TrackedTabsItem { get; protected set; }
        public ListBoxItem SwapTabsItem { get; protected set; }

        public event EventHandler Undocked;

        public TabDragger(ListBox listBox)
            : base(listBox)
        {
            if (listBox == null)
                throw new ArgumentNullException();
            if (listBox == _listBox)
                return;

            _listBox = listBox;
            // Preview (tunneling) events let the press and moves be seen before the list's items
            // handle them.
            _listBox.PreviewMouseLeftButtonDown += _listBox_LeftMouseDown;
            _listBox.PreviewMouseMove += _listBox_MouseMove;
        }

        public void Dispose()
        {
            StopTracking();
            if (_listBox != null)
            {
                _listBox.PreviewMouseLeftButtonDown -= _listBox_LeftMouseDown;
                _listBox.PreviewMouseMove -= _listBox_MouseMove;
                _listBox = null;
            }
        }

        /// <summary>
        /// Positions of the tracked and swap items in Items, -1 when no swap has been computed;
        /// SwapTabsItems exchanges them after each move.
        /// </summary>
        int _trackedTabsItemIx = -1;
        int _swapTabsItemIx = -1;

        void _listBox_LeftMouseDown(object sender, MouseButtonEventArgs e)
        {
            StopTracking();

            var source = e.OriginalSource as DependencyObject;
            // ContainerFromElement maps the clicked visual to its ListBoxItem; a press outside any
            // item leaves TrackedTabsItem null, and no drag starts.
            TrackedTabsItem = ItemsControl.ContainerFromElement(_listBox, source) as ListBoxItem;
            PtMouseDown = Mouse.GetPosition(_listBox);
        }

        void _listBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (TrackedTabsItem != null)
            {
                if (e.LeftButton.HasFlag(MouseButtonState.Pressed))
                {
                    // Any capture held by another element is released first so this adorner can
                    // take it.
                    if (Mouse.Captured != null)
                        Mouse.Captured.ReleaseMouseCapture();
                    AdornerLayer.GetAdornerLayer(AdornedElement).Add(this);

                    if (!CaptureMouse())
                    {
                        StopTracking();
                        return;
                    }
                }
                else
                {
                    StopTracking();
                }
            }
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            StopTracking();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            StopTracking();
        }

        public void StopTracking()
        {
            // Releasing capture raises OnLostMouseCapture, which calls StopTracking again; by then
            // this element no longer holds capture, so that second call does the cleanup below.
            if (Mouse.Captured == this)
            {
                ReleaseMouseCapture();
                return;
            }
            if (TrackedTabsItem != null)
            {
                ReleaseMouseCapture();

                var adLayer = AdornerLayer.GetAdornerLayer(_listBox);
                adLayer.Remove(this);

                TrackedTabsItem = SwapTabsItem = null;
                _trackedTabsItemIx = _swapTabsItemIx = -1;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (TrackedTabsItem != null)
            {
                ListBoxItem lbi = null;
                Point ptMouse = Mouse.GetPosition(_listBox);

                var hr = VisualTreeHelper.HitTest(_listBox, ptMouse);
                if (hr != null)
                {
                    lbi = ItemsControl.ContainerFromElement(_listBox, hr.VisualHit) as ListBoxItem;
                }
                if (lbi == null)
                {
                    // A pointer over a gap within the list's height is ignored; above or below the
                    // list, Undocked is raised on every such move.
                    if (ptMouse.Y >= 0 && ptMouse.Y <= _listBox.ActualHeight)
                        return;
                    if (Undocked != null)
                        Undocked(this, System.EventArgs.Empty);
                    return;
                }

                if (lbi == TrackedTabsItem)
                {
                    // Back over the tracked item, the swap target is forgotten, so the next item
                    // entered is treated as a new target.
                    SwapTabsItem = null;
                    return;
                }

                if (lbi == SwapTabsItem)
                {
                    var swapWidth = SwapTabsItem.ActualWidth;
                    var trackedWidth = TrackedTabsItem.ActualWidth;
                    // With a wider target, the swap waits until the pointer reaches the spot the
                    // tracked item will occupy after the move. Example: tracked item 80 wide,
                    // target 120, difference 40. Dragging right, the swap happens past X = 40
                    // inside the target; dragging left, before X = 80. Either way the pointer ends
                    // up on the tracked item, so the two do not swap straight back.
                    if (swapWidth > trackedWidth)
                    {
                        Point ptItem = Mouse.GetPosition(SwapTabsItem);
                        var widthDiff = swapWidth - trackedWidth;
                        // drag right
                        if (_trackedTabsItemIx < _swapTabsItemIx && ptItem.X > widthDiff)
                        {
                            SwapTabsItems(ref _swapTabsItemIx, ref _trackedTabsItemIx);
                            return;
                        }
                        // drag left
                        if (_trackedTabsItemIx > _swapTabsItemIx && ptItem.X < trackedWidth)
                        {
                            SwapTabsItems(ref _swapTabsItemIx, ref _trackedTabsItemIx);
                            return;
                        }
                    }
                    else
                    {
                        // A target no wider than the tracked item is swapped at once.
                        SwapTabsItems(ref _swapTabsItemIx, ref _trackedTabsItemIx);
                        return;
                    }
                    return;
                }

                if (lbi != TrackedTabsItem)
                {
                    SwapTabsItem = lbi;

                    // Indices are looked up by each container's Content, so Content must be the
                    // entry held in Items.
                    _trackedTabsItemIx = _listBox.Items.IndexOf(TrackedTabsItem.Content);
                    _swapTabsItemIx = _listBox.Items.IndexOf(SwapTabsItem.Content);
                    SwapTabsItems(ref _swapTabsItemIx, ref _trackedTabsItemIx);
                }
            }
        }
        private void SwapTabsItems(ref int ix1, ref int ix2)
        {
            // ItemsSource must be set; its Move is called with (ix1, ix2) as from and to
            // positions, and any exception from the call is swallowed.
            var type = _listBox.ItemsSource.GetType();
            try
            {
                var mi = type.GetMethod("Move");
                if (mi != null)
                {
                    mi.Invoke(_listBox.ItemsSource, new object[] { ix1, ix2 });
                }
            }
            catch (Exception )
            {
            }
            // Move(swap, tracked) puts the target item at the tracked index, and for neighbours
            // the tracked item shifts to the old swap index, which is then selected. Example:
            // tracked at 2, target at 3 gives Move(3, 2) and SelectedIndex 3, after which the swap
            // index becomes 2 and the tracked index 3.
            _listBox.SelectedIndex = ix1;

            // swap back
            ix1 = ix2;
            ix2 = _listBox.SelectedIndex;
        }
    }
}
