/*
 * Drives drag-to-dock. StartDocking undocks an item into a floating LayoutWindow and then follows
 * that window's LocationChanged events. On each move, OnMoving hosts this control in the shared
 * DockNavWindow over the layout and rebuilds the list of pane rectangles. It then hit-tests the
 * cursor against nine template buttons and the current pane's title bar, centers the cross on the
 * pane under the cursor and previews the target area. StopDocking runs on a mouse press, on loss
 * of mouse capture or at the start of a new drag; it docks into the last chosen target through
 * DoDocking and then ends the session. OnApplyTemplate must have run before OnMoving can pick
 * targets, because it fills the cross, preview and button fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Veltabex.Wpf.Interop;

namespace Veltabex.Wpf.Controls
{
    /// <summary>
    /// Represents a DockNavigator.
    /// </summary>
    [TemplatePart(Name = "PART_Cross", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_Rect", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_RootL", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_RootT", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_RootR", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_RootB", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_CrossL", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_CrossT", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_CrossR", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_CrossB", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_CrossM", Type = typeof(FrameworkElement))]
    public class DockNavigator : Control
    {
        /// <summary>
        /// Indexes into _navBtn and values of _activeNavBtnIx. The four Root buttons dock against
        /// an edge of the whole layout, the four Cross buttons against an edge of the current pane,
        /// and CrossM merges into that pane. IxNavBtnMax is the button count and the bound of the
        /// hit-test loop, while -1 elsewhere means no button.
        /// </summary>
        public const int IxNavBtnRootL = 0;
        public const int IxNavBtnRootT = 1;
        public const int IxNavBtnRootR = 2;
        public const int IxNavBtnRootB = 3;
        public const int IxNavBtnCrossL = 4;
        public const int IxNavBtnCrossT = 5;
        public const int IxNavBtnCrossR = 6;
        public const int IxNavBtnCrossB = 7;
        public const int IxNavBtnCrossM = 8;
        public const int IxNavBtnMax = 9;

        /// <summary>
        /// Pane rectangles in Layout coordinates, collected afresh by AddRect each time CreateNavWnd
        /// runs.
        /// </summary>
        private List<DockNavRect> _rects = new List<DockNavRect>();
        /// <summary>
        /// Pane under the cursor that the cross is centered on and that the Cross targets act on.
        /// SetCurrentRect sets it and StopDocking clears it.
        /// </summary>
        private DockNavRect _currentRect;
        private FrameworkElement[] _navBtn = new FrameworkElement[IxNavBtnMax];
        /// <summary>
        /// Target that StopDocking will dock into, or -1 for none. Each change shows, moves or
        /// hides the preview.
        /// </summary>
        private int _activeNavBtnIx = -1;
        /// <summary>
        /// Cross of pane buttons; it stays hidden until a pane first comes under the cursor.
        /// </summary>
        private Grid _partCross;
        /// <summary>
        /// Preview rectangle that NavBtnOnMouseEnter sizes over the area a target would take.
        /// </summary>
        private FrameworkElement _partRect;

        #region Properties

        /// <summary>
        /// Root layout of the current drag, taken from the docked item. StopDocking does not clear
        /// it, so the next StartDocking calls StopDocking first.
        /// </summary>
        public Layout Layout
        {
            get; protected set;
        }

        LayoutWindow _dockedWnd;
        /// <summary>
        /// Floating window of the item being dragged, or null when no drag is in progress or the
        /// item has already been docked.
        /// </summary>
        public LayoutWindow DockedWnd
        {
            get { return _dockedWnd; }
        }
        #endregion Properties

        static DockNavigator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DockNavigator), new FrameworkPropertyMetadata(typeof(DockNavigator)));
        }

        public DockNavigator()
        {
        }

        /// <summary>
        /// Start navigating for the specified Undock.
        /// </summary>
        /// <param name="dockedItem">ILayoutDockable to start docking.</param>
        public void StartDocking(ILayoutDockable dockedItem)
        {
            // A drag still in progress is ended, docking into its active target if it has one,
            // before the new drag starts.
            if (Layout != null)
            {
                StopDocking();
            }

            if (dockedItem.Layout == null)
                return;

            // save the layout root and undock the specified DockPane
            Layout = dockedItem.Layout;

            if (Layout.ParentWindow != null)
            {
                // A minimized parent window is restored so the layout is on screen while the user
                // drags.
                if (Layout.ParentWindow.WindowState == System.Windows.WindowState.Minimized)
                {
                    Layout.ParentWindow.WindowState = System.Windows.WindowState.Normal;
                }
            }

            // Undock takes the item out of the layout and returns the floating window that now
            // holds it.
            _dockedWnd = dockedItem.Undock();

            // An empty layout offers no target to pick, so the floating pane at once becomes the
            // whole content and no move tracking starts.
            if (Layout.Content == null)
            {   // layout empty - just do it
                DoDocking(-1);
                return;
            }

            // From here every move of the floating window runs OnMoving.
            _dockedWnd.LocationChanged += new System.EventHandler(_dockedWnd_LocationChanged);
        }

        private void CreateNavWnd()
        {
            // Create hosts this navigator in the shared window sized over the layout element, and
            // returns early if that window already holds a child.
            DockNavWindow.Create(this);

            // collect DockPane rectangles
            _rects.Clear();
            // The rectangles are rebuilt on every call, so they follow the current split tree and
            // pane sizes.
            AddRect(Layout.Content);
        }

        void _dockedWnd_LocationChanged(object sender, System.EventArgs e)
        {
            OnMoving();
        }

        public override void OnApplyTemplate()
        {
            // OnMoving tests this field for null to tell whether the template has been applied.
            _partCross = Template.FindName("PART_Cross", this) as Grid;
            _partCross.Visibility = Visibility.Hidden;

            _partRect = Template.FindName("PART_Rect", this) as FrameworkElement;

            // get navigation button elements
            _navBtn[IxNavBtnRootL] = Template.FindName("PART_RootL", this) as FrameworkElement;
            _navBtn[IxNavBtnRootT] = Template.FindName("PART_RootT", this) as FrameworkElement;
            _navBtn[IxNavBtnRootR] = Template.FindName("PART_RootR", this) as FrameworkElement;
            _navBtn[IxNavBtnRootB] = Template.FindName("PART_RootB", this) as FrameworkElement;
            _navBtn[IxNavBtnCrossL] = Template.FindName("PART_CrossL", this) as FrameworkElement;
            _navBtn[IxNavBtnCrossT] = Template.FindName("PART_CrossT", this) as FrameworkElement;
            _navBtn[IxNavBtnCrossR] = Template.FindName("PART_CrossR", this) as FrameworkElement;
            _navBtn[IxNavBtnCrossB] = Template.FindName("PART_CrossB", this) as FrameworkElement;
            _navBtn[IxNavBtnCrossM] = Template.FindName("PART_CrossM", this) as FrameworkElement;
        }

        /// <summary>
        /// Do docking - handle docking into Layout.
        /// </summary>
        /// <param name="navBtnIx">Index of navigation button to use for docking.</param>
        void DoDocking(int navBtnIx)
        {
            // With no floating window there is nothing to dock; StopDocking clears the field after
            // docking, so a repeated call does nothing.
            if (_dockedWnd == null)
                return;

            // detach layout from floating manager window
            LayoutPane dockedPane = _dockedWnd.Detach();

            // close floating window
            _dockedWnd.Close();

            // dock pane, depending on which navigation button user used

            if (navBtnIx == -1)
            {   // docking into empty area
                // The pane has already been detached and its floating window closed; with -1 it
                // becomes the layout's only content.
                Layout.Content = dockedPane;
            }
            else if (navBtnIx == IxNavBtnRootL)
            {
                // Vertical puts the panes side by side and Horizontal stacks them, as the matching
                // previews show. Index 0 puts the docked pane first (left or top) and 1 puts it
                // second (right or bottom). Root targets split the whole layout.
                Layout.Split(Controls.LayoutSplitOrientation.Vertical, 0, dockedPane);
            }
            else if (navBtnIx == IxNavBtnRootT)
            {
                Layout.Split(Controls.LayoutSplitOrientation.Horizontal, 0, dockedPane);
            }
            else if (navBtnIx == IxNavBtnRootR)
            {
                Layout.Split(Controls.LayoutSplitOrientation.Vertical, 1, dockedPane);
            }
            else if (navBtnIx == IxNavBtnRootB)
            {
                Layout.Split(Controls.LayoutSplitOrientation.Horizontal, 1, dockedPane);
            }
            else if (navBtnIx == IxNavBtnCrossL)
            {
                // Cross targets split only the pane under the cursor, by the same orientation and
                // index rules.
                _currentRect.Pane.Split(Controls.LayoutSplitOrientation.Vertical, 0, dockedPane);
            }
            else if (navBtnIx == IxNavBtnCrossT)
            {
                _currentRect.Pane.Split(Controls.LayoutSplitOrientation.Horizontal, 0, dockedPane);
            }
            else if (navBtnIx == IxNavBtnCrossR)
            {
                _currentRect.Pane.Split(Controls.LayoutSplitOrientation.Vertical, 1, dockedPane);
            }
            else if (navBtnIx == IxNavBtnCrossB)
            {
                _currentRect.Pane.Split(Controls.LayoutSplitOrientation.Horizontal, 1, dockedPane);
            }
            else if (navBtnIx == IxNavBtnCrossM)
            {   // merge pane, move modules into _currentRect.Pane
                // Merging moves every module of the docked pane, in order, into the target pane
                // and then empties the source. If either list is null, nothing moves.
                System.Collections.IList
                    srcList = dockedPane.ViewModel.Modules,
                    dstList = _currentRect.Pane.ViewModel.Modules;
                if ((srcList != null) && (dstList != null))
                {
                    foreach (var module in srcList)
                        dstList.Add(module);
                    srcList.Clear();
                }
            }
        }

        /// <summary>
        /// Walks the split tree depth-first, First before Second, and records each pane with its
        /// bounds in Layout coordinates. Items that are neither split nor pane add nothing.
        /// </summary>
        private void AddRect(LayoutItem item)
        {
            if (item == null)
                return;

            // handle split
            if (item is LayoutSplit)
            {
                LayoutSplit split = item as LayoutSplit;
                AddRect(split.First);
                AddRect(split.Second);
                return;
            }

            // handle pane - the only other possibility
            if (item is LayoutPane)
            {
                LayoutPane pane = item as LayoutPane;

                // The pane origin is transformed into Layout space, the same space OnMoving
                // converts the cursor into, so Contains compares like with like.
                var pt = pane.TransformToAncestor(Layout).Transform(new Point());
                _rects.Add(new DockNavRect(pane, new Rect(pt, new Size(pane.ActualWidth, pane.ActualHeight))));
            }
        }

        /// <summary>
        /// Stop navigating.
        /// </summary>
        public void StopDocking()
        {
            // Docking happens only if the last move left a target active. Otherwise the item stays
            // in its floating window.
            if (_activeNavBtnIx > -1)
            {
                DoDocking(_activeNavBtnIx);
                // The target and its preview belong to this drag; the next one starts without them.
                _activeNavBtnIx = -1;
                NavBtnOnMouseLeave();
            }
            // Cleared so the next drag must find its pane again before any Cross target or preview
            // applies.
            _currentRect = null;

            if (_dockedWnd != null)
            {
                // Unsubscribing stops OnMoving for this window; a new delegate over the same
                // method and target removes the earlier subscription.
                _dockedWnd.LocationChanged -= new System.EventHandler(_dockedWnd_LocationChanged);
                _dockedWnd = null;
            }

            if (Layout != null)
            {
                Layout.LayoutElement.Children.Remove(this);
            }

            // Releasing capture may raise OnLostMouseCapture, which calls StopDocking again; by
            // then the target is reset and _dockedWnd is null, so it docks nothing.
            ReleaseMouseCapture();

            if (DockNavWindow.Current != null)
            {
                // Hiding empties the shared window, so the next DockNavWindow.Create call
                // positions it again and re-adds this navigator.
                DockNavWindow.Current.HideAndClear();
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Any mouse press on the navigator ends the drag.
            StopDocking();
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            // Losing capture ends the drag the same way a mouse press does.
            StopDocking();
        }

        /// <summary>
        /// Runs on every move of the floating window. CreateNavWnd does nothing once the navigator
        /// is hosted, but the pane rectangles are still collected again each time.
        /// </summary>
        protected void OnMoving()
        {
            CreateNavWnd();

            // Before the template is applied there is no cross or preview to place, so only the
            // window and the rectangles are updated.
            if (_partCross == null) return;
            
            // The cursor is read from the screen because this runs from the floating window's
            // LocationChanged event, not from a mouse event.
            var ptCursor = NativeWindowHelper.GetCursorPos();

            // A button hit takes precedence over the title-bar merge check below.
            int navBtnIx = NavBtnIxFromScreenPoint(ptCursor);

            // Only a pane other than the current one causes a change, and the first such pane
            // containing the cursor wins. If the cursor is over no pane, the cross stays where it
            // was.
            foreach (DockNavRect r in _rects)
            {
                var p = Layout.PointFromScreen(ptCursor);
                if (r.R.Contains(p) && _currentRect != r)
                {
                    SetCurrentRect(r);
                    break;
                }
            }

            // With no button under the cursor, hovering over the current pane's title bar selects
            // a merge. The bounds here exclude the right and bottom edges.
            if (navBtnIx == -1 && _currentRect != null && _currentRect.Pane.TitleBar != null)
            {
                var tb = _currentRect.Pane.TitleBar;
                var p = tb.PointFromScreen(ptCursor);
                if (p.X >= 0 && p.Y >= 0 && p.X < tb.ActualWidth && p.Y < tb.ActualHeight)
                {
                    navBtnIx = IxNavBtnCrossM;
                }
            }

            // The preview is redrawn only when the target changes and hidden once the cursor
            // leaves every target. For example, moving from CrossL (4) onto nothing sets -1 and
            // hides it.
            if (navBtnIx > -1 && _activeNavBtnIx != navBtnIx)
            {
                _activeNavBtnIx = navBtnIx;
                NavBtnOnMouseEnter(navBtnIx);
            }
            else if (navBtnIx == -1 && _activeNavBtnIx > -1)
            {
                _activeNavBtnIx = -1;
                NavBtnOnMouseLeave();
            }
        }

        /// <summary>
        /// Centers the cross on the pane through its top-left margin. For a pane spanning 100 to
        /// 400 and a cross 100 wide, the left margin is (100 + 400 - 100) / 2 = 200, so the cross
        /// covers 200 to 300 around the pane's center at 250.
        /// </summary>
        void SetCurrentRect(DockNavRect r)
        {
            _partCross.Margin = new Thickness((r.R.Left + r.R.Right - _partCross.ActualWidth) / 2,
                                                            (r.R.Top + r.R.Bottom - _partCross.ActualHeight) / 2, 0, 0);
            _partCross.Visibility = Visibility.Visible;
            _currentRect = r;
        }

        void NavBtnOnMouseEnter(int ix)
        {
            // Without a current pane no preview is shown, even for the Root targets, which do not
            // use it.
            if (_currentRect == null) return;
            
            if (ix == IxNavBtnRootL)
            {   // left DockPane
                // Root previews use halves of this control's own size; Cross previews below use
                // halves of the current pane's rectangle. For a pane at (100, 50) of 300 by 200,
                // CrossR gives width 150, height 200 and margin (250, 50).
                _partRect.Width = this.ActualWidth / 2;
                _partRect.Height = this.ActualHeight;
                _partRect.Margin = new Thickness(0f, 0f, 0f, 0f);
            }
            else if (ix == IxNavBtnRootT)
            {   // top DockPane
                _partRect.Width = this.ActualWidth;
                _partRect.Height = this.ActualHeight / 2;
                _partRect.Margin = new Thickness(0f, 0f, 0f, 0f);
            }
            else if (ix == IxNavBtnRootR)
            {   // right DockPane
                _partRect.Width = this.ActualWidth / 2;
                _partRect.Height = this.ActualHeight;
                _partRect.Margin = new Thickness(this.ActualWidth - _partRect.Width, 0, 0, 0);
            }
            else if (ix == IxNavBtnRootB)
            {   // bottom 
                _partRect.Width = this.ActualWidth;
                _partRect.Height = this.ActualHeight / 2;
                _partRect.Margin = new Thickness(0f, this.ActualHeight - _partRect.Height, 0f, 0f);
            }
            else if (ix == IxNavBtnCrossL)
            {   // pane left 
                _partRect.Margin = new Thickness(_currentRect.R.Left, _currentRect.R.Top, 0, 0);
                _partRect.Width = _currentRect.R.Width / 2;
                _partRect.Height = _currentRect.R.Height;
            }
            else if (ix == IxNavBtnCrossT)
            {   // pane top
                _partRect.Margin = new Thickness(_currentRect.R.Left, _currentRect.R.Top, 0, 0);
                _partRect.Width = _currentRect.R.Width;
                _partRect.Height = _currentRect.R.Height / 2;
            }
            else if (ix == IxNavBtnCrossR)
            {   // pane right
                _partRect.Width = _currentRect.R.Width / 2;
                _partRect.Height = _currentRect.R.Height;
                _partRect.Margin = new Thickness(_currentRect.R.Right - _partRect.Width, _currentRect.R.Top, 0, 0);
            }
            else if (ix == IxNavBtnCrossB)
            {   // pane bottom
                _partRect.Width = _currentRect.R.Width;
                _partRect.Height = _currentRect.R.Height / 2;
                _partRect.Margin = new Thickness(_currentRect.R.Left, _currentRect.R.Bottom - _partRect.Height, 0, 0);
            }
            else if (ix == IxNavBtnCrossM)
            {   // middle
                _partRect.Width = _currentRect.R.Width;
                _partRect.Height = _currentRect.R.Height;
                _partRect.Margin = new Thickness(_currentRect.R.Left, _currentRect.R.Top, 0, 0);
            }
            
            _partRect.Visibility = Visibility.Visible;
        }

        void NavBtnOnMouseLeave()
        {
            _partRect.Visibility = Visibility.Hidden;
        }

        private int NavBtnIxFromScreenPoint(Point ptScreen)
        {
            // Tests the buttons in index order and returns the first whose bounds contain the
            // point, edges included, so overlapping buttons resolve to the lower index; -1 means
            // none. The test uses geometry only and ignores visibility.
            for (int i = 0; i < IxNavBtnMax; i++)
            {   // check navigation buttons whether mouse pointer pointed in
                Point ptCurrNavBtn = _navBtn[i].PointFromScreen(ptScreen);
                if (ptCurrNavBtn.X >= 0 && ptCurrNavBtn.Y >= 0 &&
                                ptCurrNavBtn.X <= _navBtn[i].ActualWidth &&
                                ptCurrNavBtn.Y <= _navBtn[i].ActualHeight)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// Store Rectangle of Layout pane and associated Layout pane.
    /// </summary>
    class DockNavRect
    {
        /// <summary>
        /// Pane bounds in Layout coordinates as captured when AddRect ran; they change only when
        /// the list is rebuilt.
        /// </summary>
        public Rect R;
        public LayoutPane Pane;

        public DockNavRect(LayoutPane pane, Rect r)
        {
            Pane = pane;
            R = r;
        }
    }
}
