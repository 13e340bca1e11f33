/*
 * A borderless, transparent, topmost notification window that stays out of the taskbar and is not
 * activated when shown. It slides its PART_Border in from an edge of the primary screen's working
 * area and slides it out again. A native hook on WM_SHOWWINDOW starts the slide-in on each show
 * and turns a hide into a slide-out followed by a real Hide. OnClosing likewise cancels the first
 * close and closes again once the slide-out completes. InitAnimation and InitPlacement compute the
 * window corner and the border's off-screen offset that StartAnimation then uses, and the window
 * also closes itself when the application's main window starts closing.
 */
using Veltabex.Wpf.Interop;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Interop;


namespace Veltabex.Wpf.Controls
{
    /// <summary>
    /// yet another Notification Window
    /// </summary>
    public class NotifWindow : Window
    {
        #region Private Members

        /// <summary>
        /// Sent to a window just before it is shown or hidden; wParam is nonzero for show and zero
        /// for hide.
        /// </summary>
        private const int WM_SHOWWINDOW = 0x0018;

        private Border _border;
        /// <summary>
        /// _fromPt is the border's off-screen offset, which InitPlacement sets with exactly one
        /// nonzero axis; _wndPt is the window's top-left corner in device-independent units.
        /// </summary>
        private Point _fromPt;
        private Point _wndPt;


        /// <summary>
        /// _isClosing lets the second Close, issued after the slide-out, pass OnClosing; _isHiding
        /// tells the hook that the next hide message is the one this class raised itself.
        /// </summary>
        private bool _isClosing;
        private bool _isHiding;

        private Button _btnClose;

        #endregion Private Members

        #region DependencyProperty

        /// <summary>
        /// Identifies the <see cref="HasTitlebar"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HasTitlebarProperty;

        /// <summary>
        /// Identifies the <see cref="Duration"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DurationProperty;

        /// <summary>
        /// Identifies the <see cref="Placement"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlacementProperty;

        /// <summary>
        /// Identifies the <see cref="TitleBar"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleBarProperty;

        /// <summary>
        /// Identifies the <see cref="TitleBarTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleBarTemplateProperty;

        #endregion DependencyProperty

        /// <summary>
        /// Created in OnSourceInitialized, once the native window handle exists; it is null before
        /// that.
        /// </summary>
        public NativeWindowHelper Helper { get; protected set; }

        #region Properties

        /// <summary>
        /// Has titlebar
        /// </summary>
        public bool HasTitlebar
        {
            get => (bool)GetValue(HasTitlebarProperty);
            set => SetValue(HasTitlebarProperty, value);
        }

        /// <summary>
        /// Gets or sets the Duration / msecs
        /// </summary>
        public double Duration
        {
            get => (double)GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }

        /// <summary>
        /// Gets or sets the Placement
        /// </summary>
        public NotificationPlacement Placement
        {
            get => (NotificationPlacement)GetValue(PlacementProperty);
            set => SetValue(PlacementProperty, value);
        }

        /// <summary>
        /// Indicates Titlebar
        /// </summary>
        public object TitleBar
        {
            get => GetValue(TitleBarProperty);
            set => SetValue(TitleBarProperty, value);
        }

        /// <summary>
        /// Gets or sets the Titlebar control template
        /// </summary>
        public ControlTemplate TitleBarTemplate
        {
            get => (ControlTemplate)GetValue(TitleBarTemplateProperty);
            set => SetValue(TitleBarTemplateProperty, value);
        }

        #endregion Properties

        /// <summary>
        /// MyResourceKey does not override Equals, so a resource lookup with this key matches only
        /// this single instance.
        /// </summary>
        public static readonly ResourceKey TitleBarStyleKey = new MyResourceKey();

        public class MyResourceKey : ResourceKey
        {
            public override System.Reflection.Assembly Assembly => null;
        }

        static NotifWindow()
        {
            HasTitlebarProperty = DependencyProperty.Register(nameof(HasTitlebar), typeof(bool), typeof(NotifWindow), new PropertyMetadata(true));
            DurationProperty = DependencyProperty.Register(nameof(Duration), typeof(double), typeof(NotifWindow), new PropertyMetadata(425.0));

            PlacementProperty = DependencyProperty.Register(nameof(Placement), typeof(NotificationPlacement), typeof(NotifWindow), new PropertyMetadata(NotificationPlacement.RightBottom));
            TitleBarProperty = DependencyProperty.Register(nameof(TitleBar), typeof(object), typeof(NotifWindow), new PropertyMetadata());
            TitleBarTemplateProperty = DependencyProperty.Register(nameof(TitleBarTemplate), typeof(ControlTemplate), typeof(NotifWindow), new PropertyMetadata());

            DefaultStyleKeyProperty.OverrideMetadata(typeof(NotifWindow), new FrameworkPropertyMetadata(typeof(NotifWindow)));
            // Together these overrides give a chrome-less, see-through, always-on-top window that
            // stays out of the taskbar, does not take focus when shown and can still be resized.
            WindowStyleProperty.OverrideMetadata(typeof(NotifWindow), new FrameworkPropertyMetadata(WindowStyle.None));
            AllowsTransparencyProperty.OverrideMetadata(typeof(NotifWindow), new FrameworkPropertyMetadata(true));
            TopmostProperty.OverrideMetadata(typeof(NotifWindow), new FrameworkPropertyMetadata(true));
            ShowInTaskbarProperty.OverrideMetadata(typeof(NotifWindow), new FrameworkPropertyMetadata(false));
            ShowActivatedProperty.OverrideMetadata(typeof(NotifWindow), new FrameworkPropertyMetadata(false));
            ResizeModeProperty.OverrideMetadata(typeof(NotifWindow), new FrameworkPropertyMetadata(ResizeMode.CanResize));
        }

        public NotifWindow()
        {
            SizeChanged += OnSizeChanged;
        }

        /// <summary>
        /// Subscribed to the main window's Closing in OnSourceInitialized; this Close goes through
        /// OnClosing like any other, including its slide-out.
        /// </summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            this.Close();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Handlers are removed from the previous template's parts before the new lookup, so
            // re-templating leaves no stale subscriptions on old elements.
            if (_border != null)
            {
                _border.Loaded -= OnBoarderLoaded;
                _border.MouseLeftButtonDown -= Border_OnMouseLeftButtonDown;
            }

            if (_btnClose != null)
            {
                _btnClose.Click -= OnBtnCloseClicked;
            }

            _border = GetTemplateChild("PART_Border") as Border;
            _btnClose = GetTemplateChild("PART_BtnClose") as Button;

            if (_border != null)
            {
                _border.Loaded += OnBoarderLoaded;
                _border.MouseLeftButtonDown += Border_OnMouseLeftButtonDown;
            }
            if (_btnClose != null)
            {
                _btnClose.Click += OnBtnCloseClicked;
            }
        }

        private void Border_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be down, which holds inside this handler; it lets
            // the notification be dragged by its border.
            DragMove();
        }

        private void OnBtnCloseClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnBoarderLoaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Reset Offset and Wnd position
        /// </summary>
        private bool InitAnimation()
        {
            var pSource = PresentationSource.FromVisual(this);
            if (pSource == null)
            {
                // Falls back to the main window's source; with neither the method returns false.
                pSource = PresentationSource.FromVisual(Application.Current.MainWindow);
            }

            if (pSource == null)
            {
                return false;
            }

            // Primary screen
            var screen = System.Windows.Forms.Screen.PrimaryScreen;
            if (screen == null)
            {
                return false;
            }

            // Transform Model
            var matrix = pSource.CompositionTarget.TransformFromDevice;

            // TransformFromDevice converts device pixels to device-independent units; at 150%
            // scaling, a working-area right edge of 2880 pixels becomes 1920.
            var workingRect = new Rect(matrix.Transform(new Point(screen.WorkingArea.Left, screen.WorkingArea.Top)), matrix.Transform(new Point(screen.WorkingArea.Right, screen.WorkingArea.Bottom)));

            InitPlacement(workingRect);

            return true;
        }

        /// <summary>
        /// Init placement of this window
        /// </summary>
        public void InitPlacement(Rect workingRect)
        {
            // Left* and Right* placements slide horizontally, Top* and Bottom* vertically, and the
            // offset is one unit larger than the window so the border starts fully outside the
            // window's own area. Example, RightBottom on a 1920x1040 working area with a 300x100
            // window: _wndPt = (1620, 940), _fromPt = (301, 0). ActualWidth and ActualHeight must
            // already be measured.
            switch (this.Placement)
            {
                case NotificationPlacement.LeftBottom:
                    _fromPt = new Point(-this.ActualWidth - 1, 0);
                    _wndPt = new Point(workingRect.Left, workingRect.Bottom - this.ActualHeight);
                    break;

                case NotificationPlacement.LeftTop:
                    _fromPt = new Point(-this.ActualWidth - 1, 0);
                    _wndPt = new Point(workingRect.Left, workingRect.Top); 
                    break;

                case NotificationPlacement.TopLeft:
                    _fromPt = new Point(0, -this.ActualHeight - 1);
                    _wndPt = new Point(workingRect.Left, workingRect.Top);
                    break;

                case NotificationPlacement.TopRight:
                    _fromPt = new Point(0, -this.ActualHeight - 1);
                    _wndPt = new Point(workingRect.Right - this.ActualWidth, workingRect.Top);
                    break;

                case NotificationPlacement.BottomLeft:
                    _fromPt = new Point(0, this.ActualHeight + 1);
                    _wndPt = new Point(workingRect.Left, workingRect.Bottom - this.ActualHeight);
                    break;

                case NotificationPlacement.BottomRight:
                    _fromPt = new Point(0, this.ActualHeight + 1);
                    _wndPt = new Point(workingRect.Right - this.ActualWidth, workingRect.Bottom - this.ActualHeight);
                    break;

                case NotificationPlacement.RightTop:
                    _fromPt = new Point(this.ActualWidth + 1, 0);
                    _wndPt = new Point(workingRect.Right - this.ActualWidth, workingRect.Top);
                    break;

                // Any value not matched above, including RightBottom (the default Placement),
                // lands here.
                default: // RightBottom
                    _fromPt = new Point(this.ActualWidth + 1, 0);
                    _wndPt = new Point(workingRect.Right - this.ActualWidth, workingRect.Bottom - this.ActualHeight);
                    break;
            }
        }

        private bool StartAnimation(bool hide = false, Action after = null)
        {
            // Without a border, a presentation source or a primary screen, nothing is animated and
            // false is returned; on show, the window then falls back to centering on its owner.
            if (_border == null || !InitAnimation())
            {
                if (!hide)
                {
                    WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                return false;
            }

            // Manual placement is needed for Left and Top to take effect as the window's position.
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = _wndPt.X;
            Top = _wndPt.Y;

            // Requires PART_Border's RenderTransform to be a TranslateTransform, since offset is
            // read below.
            var offset = _border.RenderTransform as TranslateTransform;

            double end = 0;
            double start = 0;
            DependencyProperty property = null;

            // FillBehavior.Stop drops the animated value when the animation ends, so the transform
            // returns to its base value; the exponential ease-out with exponent 5 moves fast at
            // first and settles slowly.
            var aniamtion = new DoubleAnimation
            {
                Duration = new Duration(TimeSpan.FromMilliseconds(this.Duration)),
                FillBehavior = FillBehavior.Stop,
                EasingFunction = new ExponentialEase()
                {
                    EasingMode = EasingMode.EaseOut,
                    Exponent = 5
                }
            };

            // on X ?
            if (_fromPt.X != 0)
            {
                end = _fromPt.X;
                aniamtion.From = hide ? _fromPt.X : offset.X;
                property = TranslateTransform.XProperty;
            }
            // on Y ?
            if (_fromPt.Y != 0)
            {
                // If both axes were nonzero the Y axis would win, but InitPlacement always leaves
                // one of them at zero.
                end = _fromPt.Y;
                property = TranslateTransform.YProperty;
            }

            if (property != null)
            {
                // Hiding runs from the current offset (or 0) out to _fromPt and invokes after on
                // completion; showing runs from _fromPt back to 0.
                if (hide)
                {
                    aniamtion.Completed += (s, a) => { after?.Invoke(); };
                    aniamtion.From = offset.X == 0 ? start : offset.X;
                    aniamtion.To = end;
                }
                else
                {
                    aniamtion.From = end;
                    aniamtion.To = start;
                }
                _border.RenderTransform.BeginAnimation(property, aniamtion);
            }
            return true;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // base.OnClosing raises the Closing event before the animation decision below is made.
            base.OnClosing(e);

            if (!_isClosing)
            {
                // The first close is cancelled and replaced by the slide-out, whose completion
                // calls Close again; _isClosing then lets that call through. If no animation can
                // start, the close goes ahead at once.
                if (StartAnimation(true, () =>
                {
                    Close();
                }))
                {
                    e.Cancel = true;
                    _isClosing = true;
                }
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Undoes the subscription made in OnSourceInitialized, so the main window keeps no
            // handler pointing at this closed window.
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Closing -= MainWindow_Closing;
            }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            if (Application.Current.MainWindow != null)
            {
                // Subscribed here, where the native handle exists, together with the message hook.
                Application.Current.MainWindow.Closing += MainWindow_Closing;
            }

            Helper = new NativeWindowHelper(this);
            Helper.AddWindowHook(WindowHook);
        }

        public virtual IntPtr WindowHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // handled is never set and zero is returned, so every message still gets its normal
            // processing.
            if (msg == WM_SHOWWINDOW)
            {
                if (wParam.ToInt32() == 0)
                {
                    // hidden
                    if (!_isHiding)
                    {
                        // On a hide request, Show() is called, _isHiding is set and the slide-out
                        // starts; Hide() runs when it completes, or at once if no animation could
                        // start. That Hide raises another hide message, which finds _isHiding set
                        // and only clears it, ending the cycle.
                        Show();
                        _isHiding = true;
                        if (StartAnimation(true, () =>
                        {
                            Hide();
                        }) == false)
                        {
                            Hide();
                        }
                    }
                    else
                    {
                        _isHiding = false;
                    }
                }
                else
                {
                    // showing
                    _isHiding = false;
                    // Each show message, including a repeated one, restarts the slide-in from the
                    // edge.
                    StartAnimation(false);
                }
            }
            return IntPtr.Zero;
        }
    }
}
