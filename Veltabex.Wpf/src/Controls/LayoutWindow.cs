/*
 * Floating top-level window that holds a single module, built from a ModuleItem or a module id,
 * either by LayoutPane.Undock or directly. Every window adds itself to a static dictionary keyed
 * by its Id when its native source is initialized and removes itself on close; All lists them. It
 * closes when the layout's main window closes. A move, either the system move loop or a
 * capture-driven drag from StartDocking, runs a DockNavigator from the first location change until
 * the move ends, and the module's IsShown follows visibility and minimized state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Veltabex.Wpf.Interop;
using Veltabex.Wpf.ViewModels;

namespace Veltabex.Wpf.Controls
{
    public class LayoutWindow : WindowEx, ILayoutDockable
    {
        /// <summary>
        /// Its setter moves the Closing subscription so only the current main window can close this
        /// one.
        /// </summary>
        private Window? _mainWindow;
        /// <summary>
        /// Non-null only from the first location change of a move until the move ends.
        /// </summary>
        private DockNavigator? _dockNavigator;
        private bool _inSizeMove;
        /// <summary>
        /// True during a capture-driven drag started by StartDocking.
        /// </summary>
        private bool _isDragMove;
        /// <summary>
        /// Grab offset inside the window, clamped to its size.
        /// </summary>
        private Point _ptWindow;

        public string Id { get; } = Guid.NewGuid().ToString();

        public Layout Layout { get; internal set; }
        
        public Window? MainWindow
        {
            get => _mainWindow;
            protected set
            {
                if (_mainWindow != null)
                {
                    _mainWindow.Closing -= _mainWindow_Closing;
                }
                _mainWindow = value;
                if (_mainWindow != null)
                {
                    _mainWindow.Closing += _mainWindow_Closing;
                }
            }
        }

        /// <summary>
        /// Shared by all windows; a window that never got a native source is not listed.
        /// </summary>
        private static Dictionary<string, LayoutWindow> _windows = new Dictionary<string, LayoutWindow>();

        public static IEnumerable<LayoutWindow> All => _windows.Values;

        static LayoutWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutWindow), new FrameworkPropertyMetadata(typeof(LayoutWindow)));
        }

        /// <summary>
        /// The module may be a ModuleItem or an id string; when it resolves, the registration's
        /// default size is applied, which Undock then overrides with the pane's size.
        /// </summary>
        public LayoutWindow(Layout layout, object module)
        {
            Layout = layout;
            MainWindow = Layout.ParentWindow;

            CommandBindings.Add(new CommandBinding(LayoutWindowCommands.Dock, OnDockCommand));
            CommandBindings.Add(new CommandBinding(LayoutWindowCommands.Open, OnOpenWindow));

            IsVisibleChanged += LayoutWindow_IsVisibleChanged;

            InitModule(module);

            if (Module != null)
            {
                Width = Module.ModuleRegistration.DefaultWidth;
                Height = Module.ModuleRegistration.DefaultHeight;
            }

            Focus();
        }

        private void LayoutWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnStateChanged();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            _windows[Id] = this;
            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// Gives the content pane the command parameter as its DataContext; no effect unless
        /// Content is a LayoutPane.
        /// </summary>
        private void OnOpenWindow(object sender, ExecutedRoutedEventArgs e)
        {
            if (Content is LayoutPane pane)
            {
                pane.DataContext = e.Parameter;
            }
        }

        ~LayoutWindow()
        {
        }

        protected override void OnClosed(EventArgs e)
        {
            _windows.Remove(Id);
            base.OnClosed(e);
        }

        private void _mainWindow_Closing(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Unsubscribes from the main window first, so its Closing cannot call Close again while
        /// this close is running; an uncancelled close marks the module stopped.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            MainWindow = null;
            base.OnClosing(e);

            if (e.Cancel)
            {   // the window stays open, so it follows the main window again as in the constructor
                MainWindow = Layout.ParentWindow;
            }
            else if (Module != null)
            {
                Module.IsStarted = false;
            }
        }

        private void OnDockCommand(object sender, ExecutedRoutedEventArgs e)
        {
            DockNavigator navigator = new DockNavigator();
            navigator.StartDocking(this);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        public static readonly DependencyProperty ModuleProperty =
            DependencyProperty.Register("Module", typeof(ModuleItem), typeof(LayoutWindow), new PropertyMetadata(OnModuleChanged));

        public ModuleItem? Module
        {
            get => (ModuleItem?)GetValue(ModuleProperty);
            set => SetValue(ModuleProperty, value);
        }

        /// <summary>
        /// A new module is marked started and its IsShown updated; setting null leaves the previous
        /// module's flags unchanged.
        /// </summary>
        private static void OnModuleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ModuleItem module = e.NewValue as ModuleItem;
            LayoutWindow window = (LayoutWindow)d;
            if (module != null)
            {
                module.IsStarted = true;
                window.UpdateModuleVisibility();
            }
        }

        /// <summary>
        /// An id with no matching registration leaves Module null.
        /// </summary>
        protected void InitModule(object module)
        {
            ModuleItem? item = module as ModuleItem;
            if (item == null && module is string)
            {
                var id = module as string;
                var registration = Layout?.ModuleRegistrations.FirstOrDefault(x => x.Id == id);
                if (registration != null)
                {
                    item = new ModuleItem(registration);
                }
            }

            Module = item;
        }

        public LayoutWindow Undock()
        {
            return this;
        }

        /// <summary>
        /// Moves the module into a new pane with this layout: the window's Module is cleared first,
        /// then the pane's view model takes the module as current.
        /// </summary>
        public LayoutPane Detach()
        {
            LayoutPane pane = new LayoutPane();
            pane.Init(Layout);
            ModuleItem module = Module;
            Module = null;
            pane.ViewModel!.CurrentModule = module;
            return pane;
        }

        protected override void OnStateChanged(EventArgs e)
        {
            base.OnStateChanged(e);
            OnStateChanged();
        }

        public void OnStateChanged()
        {
            UpdateModuleVisibility();
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            // The navigator starts on the first location change inside a move and only when Helper
            // is set; one navigator serves the whole move.
            if (_inSizeMove && Helper != null && _dockNavigator == null)
            {
                _dockNavigator = new DockNavigator();
                _dockNavigator.StartDocking(this);
            }
        }

        protected override void WndProcHook_OnEnterSizeMove()
        {
            _inSizeMove = true;
        }

        protected override void WndProcHook_OnExitSizeMove()
        {
            _inSizeMove = false;
            if (_dockNavigator != null)
            {
                _dockNavigator.StopDocking();
                _dockNavigator = null;
            }
        }

        protected void UpdateModuleVisibility()
        {
            if (Module!=null && Module.IsStarted)
            {
                Module.IsShown = IsVisible && WindowState != WindowState.Minimized;
            }
        }

        /// <summary>
        /// Starts only if no drag is running and capture succeeds. Entering the move state makes
        /// the next location change start the DockNavigator. Example: Width 300 and grab X 350
        /// clamps to 300; a negative coordinate clamps to 0.
        /// </summary>
        public void StartDocking(Point ptWindow)
        {
            if (!_isDragMove)
            {
                if (CaptureMouse())
                {
                    _isDragMove = true;
                    WndProcHook_OnEnterSizeMove();
                    _ptWindow = ptWindow;
                    if (_ptWindow.X > Width)
                        _ptWindow.X = Width;
                    if (_ptWindow.X < 0)
                        _ptWindow.X = 0;
                    if (_ptWindow.Y > Height)
                        _ptWindow.Y = Height;
                    if (_ptWindow.Y < 0)
                        _ptWindow.Y = 0;
                }
            }
        }

        /// <summary>
        /// Keeps the grab point under the cursor, converted from screen pixels by DpiHelper.
        /// Example: cursor at (500,400), grab (40,10) puts Left at 460 and Top at 390.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_isDragMove)
            {
                DpiHelper helper = new DpiHelper(this);
                Point cs = helper.FromScreen(NativeWindowHelper.GetCursorPos());
                Left = cs.X - _ptWindow.X;
                Top = cs.Y - _ptWindow.Y;
            }
        }

        /// <summary>
        /// Losing capture ends the drag and stops the navigator through the exit handler.
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            if (_isDragMove)
            {
                _isDragMove = false;
                WndProcHook_OnExitSizeMove();
            }
        }

        /// <summary>
        /// Releasing capture triggers OnLostMouseCapture, which ends the drag.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (_isDragMove)
            {
                ReleaseMouseCapture();
            }
        }
    }
}
