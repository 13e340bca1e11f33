/*
 * Hosts a set of modules as tabs in one pane, tracks which of them is current, and can close,
 * split or undock itself into a floating LayoutWindow. Modules are read both through the
 * LayoutPaneViewModel created in Init and through the Modules and CurrentModule dependency
 * properties. Ids saved by ToModel come back through the model constructor and stay as strings
 * until OnVisualParentChanged can resolve them against Layout.ModuleRegistrations. A press on the
 * title bar, or a tab drag reported by TabDragger, leads to Undock and then
 * LayoutWindow.StartDocking, so the new window keeps moving under the cursor. Title bar placement
 * and title visibility are recomputed whenever IsCollapsed, TabsPlacement or the module collection
 * changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Interop;
using System.Collections.Generic;
using System;
using System.Linq;
using Veltabex.Wpf.Interop;
using Veltabex.Wpf.Models;
using Veltabex.Wpf.ViewModels;

namespace Veltabex.Wpf.Controls
{
    [System.Windows.Markup.ContentProperty("Content")]
    [TemplatePart(Name = "PART_TitleBar", Type = typeof(PaneTitleBar))]
    [TemplatePart(Name = "PART_PaneTabs", Type = typeof(ListBox))]
    public class LayoutPane : LayoutItem, ILayoutDockable
    {
        /// <summary>
        /// Cursor position from NativeWindowHelper.GetCursorPos at the title-bar press; it is the
        /// origin for the drag threshold in OnMouseMove.
        /// </summary>
        private Point _ptCapture;
        /// <summary>
        /// Press point relative to the title bar, or to the tab when TabDragger reports it; passed
        /// to LayoutWindow.StartDocking as the offset to keep under the cursor.
        /// </summary>
        private Point _ptGrab;
        /// <summary>
        /// Set only by a title-bar press and cleared on capture loss, so other mouse captures never
        /// start an undock.
        /// </summary>
        private bool _isDragCapture;
        
        /// <summary>
        /// Replaced in OnApplyTemplate whenever the PART_PaneTabs instance changes; its Undocked
        /// event starts dragging a tab's module.
        /// </summary>
        private TabDragger _tabDragger;
        /// <summary>
        /// True only while Undock moves a module out, so OnCurrentModuleChanged leaves the outgoing
        /// module's IsShown for the new window to manage.
        /// </summary>
        private bool _isDocking;

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(LayoutPane), new PropertyMetadata(null));

        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content", typeof(object), typeof(LayoutPane), new PropertyMetadata(OnContentChanged));

        public ListBox Tabs { get; protected set; }

        public PaneTitleBar TitleBar { get; protected set; }

        public string StartupModuleId { get; set; }

        public string StartupModules { get; set; }

        public LayoutPaneViewModel? ViewModel => DataContext as LayoutPaneViewModel;

        static LayoutPane()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutPane), new FrameworkPropertyMetadata(typeof(LayoutPane)));
        }

        public LayoutPane()
        {
            Init();
        }

        /// <summary>
        /// Shared by both constructors: a fresh view model, the close, undock and open command
        /// bindings, and an initial title bar state computed before any template is applied.
        /// </summary>
        private void Init()
        {
            DataContext = new LayoutPaneViewModel();
            CommandBindings.Add(new CommandBinding(LayoutWindowCommands.Close, OnCloseCommand));
            CommandBindings.Add(new CommandBinding(LayoutWindowCommands.Undock, OnUndockCommand));
            CommandBindings.Add(new CommandBinding(LayoutWindowCommands.Open, OnOpenCommand));
            InitTitleBarProps();
        }

        /// <summary>
        /// Only an IModuleRegistration parameter has an effect; each call wraps it in a new
        /// ModuleItem, even if that registration is already open.
        /// </summary>
        private void OnOpenCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is IModuleRegistration registration)
            {
                ViewModel!.CurrentModule = new ModuleItem(registration);
            }
        }

        private void OnUndockCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Undock();
        }

        /// <summary>
        /// Picks what leaves the pane: the tab being dragged, else the selected tab when there is
        /// more than one module, else the whole pane detaches. Example: tabs A and B, B selected,
        /// no drag: B is removed and shown in the window while the pane keeps A. The window takes
        /// the pane's screen origin and size.
        /// </summary>
        public LayoutWindow Undock()
        {
            // Taken first, while the pane is still in the visual tree; PointToScreen needs a
            // presentation source and Detach below may take the pane out.
            Point ptScreen = PointToScreen(new Point(0, 0));

            LayoutWindow window = Layout.CreateWindow();
            window.WindowStartupLocation = WindowStartupLocation.Manual;

            ModuleItem module = null;

            if (_tabDragger?.TrackedTabsItem != null)
            {
                ListBoxItem tab = _tabDragger.TrackedTabsItem;
                // Tracking ends before the tab's module is moved out of this pane.
                _tabDragger.StopTracking();
                module = tab.Content as ModuleItem;
            }

            // With a single module nothing is picked here, so the pane itself detaches instead of
            // staying empty.
            if (module == null && ViewModel!.Modules.Count > 1)
            {
                module = Tabs?.SelectedItem as ModuleItem;
            }

            if (module == null)
            {
                Detach();
                // The current module is read after Detach, which only raises the close event and
                // asks the parent container to close this pane.
                window.Module = CurrentModule as ModuleItem;
            }
            else
            {
                _isDocking = true;

                // Removed directly rather than through RemoveModule, so the module is not marked
                // stopped; the window's Module setter marks it started anyway.
                ViewModel!.Modules.Remove(module);
                window.Module = module;

                _isDocking = false;
            }

            window.Left = ptScreen.X;
            window.Top = ptScreen.Y;
            window.Width = ActualWidth;
            window.Height = ActualHeight;

            window.Show();
            window.Activate();
            return window;
        }

        /// <summary>
        /// Removes the current module, and closes the pane once no modules remain.
        /// </summary>
        private void OnCloseCommand(object sender, ExecutedRoutedEventArgs e)
        {
            RemoveModule(CurrentModule as ModuleItem);
            if (ViewModel!.Modules.Count == 0)
            {
                CloseAll();
            }
        }

        /// <summary>
        /// Copies the list before clearing so every removed module is still marked stopped after
        /// the collection is empty.
        /// </summary>
        public void CloseModules()
        {
            List<ModuleItem> list = ViewModel!.Modules.ToList();
            ViewModel.Modules.Clear();

            foreach (var module in list)
            {
                OnModuleRemoved(module);
            }
        }

        public void CloseAll()
        {
            CloseModules();
            Detach();
        }

        private void RemoveModule(ModuleItem? module)
        {
            if (module != null)
            {
                ViewModel!.Modules.Remove(module);
                OnModuleRemoved(module);
            }
        }

        private void OnModuleRemoved(ModuleItem module)
        {
            module.IsStarted = false;
        }

        /// <summary>
        /// Raises LayoutCloseEvent on an element content, then asks the nearest ILayoutContainer
        /// ancestor to close this pane; with no such ancestor only the event is raised.
        /// </summary>
        internal void Detach()
        {
            if (Content is UIElement element)
            {
                element.RaiseEvent(new RoutedEventArgs(Layout.LayoutCloseEvent));
            }

            ILayoutContainer parent = TreeHelper.FindVisualParent<ILayoutContainer>(this);
            parent?.Close(this);
        }

        /// <summary>
        /// A null model throws ArgumentNullException; its ids are kept as strings until a Layout is
        /// available.
        /// </summary>
        public LayoutPane(LayoutPaneModel model)
        {
            if (model == null)
                throw new ArgumentNullException();
            StartupModuleId = model.ModuleId;
            StartupModules = model.Modules;
            Init();
        }

        public string Title
        {
            get { return (string) GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LayoutPane)d).OnContentChanged(e);
        }

        private void OnContentChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public Layout Layout { get; internal set; }

        /// <summary>
        /// Cached lookup, reset in OnVisualParentChanged so a re-parented pane finds its new
        /// window.
        /// </summary>
        private Window? _parentWindow;

        /// <summary>
        /// Searched again on each read until a Window is found; null while the pane has none.
        /// </summary>
        public Window ParentWindow
        {
            get
            {
                if (_parentWindow == null)
                {
                    _parentWindow = TreeHelper.FindVisualParentEx<Window>(this);
                }
                return _parentWindow;
            }
        }

        /// <summary>
        /// Resolves saved startup state once the pane is placed and Layout is set. Example:
        /// StartupModules "log,props" with only "log" registered adds one ModuleItem; unknown ids
        /// are skipped. Runs only when Modules is an empty IList.
        /// </summary>
        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);

            _parentWindow = null;

            if (Layout != null)
            {
                IList? modules = Modules as IList;
                if (modules != null && modules.Count == 0 && StartupModules != null && Layout.ModuleRegistrations != null)
                {
                    // Ids are matched exactly with no trimming, so "a, b" looks for " b".
                    string[] ids = StartupModules.Split(new char[] { ',' });
                    foreach (var id in ids)
                    {
                        IModuleRegistration? registration = Layout.ModuleRegistrations
                            .FirstOrDefault(x => x.Id == id);
                        if (registration != null)
                        {
                            modules.Add(new ModuleItem(registration));
                        }
                    }
                    // Cleared so a later re-parenting does not add the same modules again.
                    StartupModules = null;
                }

                // The saved current id goes through the coercion helper: an open module with that
                // id, else a new ModuleItem from the registrations, else null.
                if (ViewModel!.CurrentModule == null && StartupModuleId != null)
                {
                    ViewModel.CurrentModule = OnCurrentModuleCoerceValue(StartupModuleId) as ModuleItem;
                    StartupModuleId = null;
                }
                else
                {
                    // CurrentModule keeps a string when it was set before Layout or Modules could
                    // resolve it; coercion is retried now.
                    if (CurrentModule is string)
                    {
                        ViewModel.CurrentModule = OnCurrentModuleCoerceValue(CurrentModule) as ModuleItem;
                    }
                }
            }
        }

        /// <summary>
        /// Saves module ids joined by commas, e.g. modules A and B give "A,B", and the current
        /// module's id, or the first module's id when the current value is not a ModuleItem.
        /// </summary>
        public override ILayoutItemModel ToModel()
        {
            LayoutPaneModel model = new LayoutPaneModel()
            {
                Modules = string.Join(",", Modules?.OfType<ModuleItem>().Select(x => x.ModuleRegistration.Id))
            };

            if (CurrentModule is ModuleItem module)
            {
                model.ModuleId = module.ModuleRegistration.Id;
            }
            else
            {
                model.ModuleId = Modules?.OfType<ModuleItem>().FirstOrDefault()?.ModuleRegistration.Id;
            }

            return model;
        }

        /// <summary>
        /// Replaces this pane in its parent container with a LayoutSplit holding both items at
        /// equal star sizes. An ix of 0 puts the new item first; any other value puts it second. A
        /// container ancestor is required.
        /// </summary>
        public void Split(LayoutSplitOrientation orientation, int ix, LayoutItem itemToAdd)
        {
            var parent = TreeHelper.FindVisualParentSelfOmit<ILayoutContainer>(this);

            LayoutSplit split = new LayoutSplit()
            {
                Orientation = orientation
            };
            if (ix == 0)
            {
                split.First = itemToAdd;
                split.Second = this;
            }
            else
            {
                split.First = this;
                split.Second = itemToAdd;
            }

            split.FirstSize = new GridLength(50, GridUnitType.Star);
            split.SecondSize = new GridLength(50, GridUnitType.Star);

            parent!.Replace(this, split);
        }


        /// <summary>
        /// Unhooks the previous title bar before looking up the new one so reapplying the template
        /// does not double the handler. PART_TitleBar is required and its absence throws;
        /// PART_PaneTabs is optional.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (TitleBar != null)
            {
                TitleBar.MouseLeftButtonDown -= titleBar_OnMouseLeftButtonDown;
            }

            TitleBar = Template.FindName("PART_TitleBar", this) as PaneTitleBar;

            if (TitleBar == null)
            {
                throw new Exception("PART_TitleBar not found");
            }

            TitleBar.MouseLeftButtonDown += titleBar_OnMouseLeftButtonDown;

            ListBox tabs = Template.FindName("PART_PaneTabs", this) as ListBox;

            if (Tabs != tabs)
            {
                if (Tabs != null)
                {
                    // The old dragger is disposed before a new one is attached to the new ListBox.
                    _tabDragger.Dispose();
                    _tabDragger = null;
                    Tabs = null;
                }
                if (tabs != null)
                {
                    _tabDragger = new TabDragger(tabs);
                    _tabDragger.Undocked += (s, a) =>
                    {
                        _ptGrab = _tabDragger.PtMouseDown;
                        UndockAndDrag();
                    };
                    Tabs = tabs;
                }
            }


            base.OnApplyTemplate();
        }

        /// <summary>
        /// Losing capture for any reason ends a title-bar drag.
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            _isDragCapture = false;
        }

        /// <summary>
        /// Undocks once the cursor has moved at least 5 units on either axis from the press.
        /// Example: press at (100,200), cursor at (103,206): dy is 6, so the pane undocks.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (IsMouseCaptured && _isDragCapture)
            {
                Point p = NativeWindowHelper.GetCursorPos();
                double dx = Math.Abs(p.X - _ptCapture.X);
                double dy = Math.Abs(p.Y - _ptCapture.Y);

                if (dx >= 5 || dy >= 5)
                {
                    UndockAndDrag();
                }

            }
        }

        /// <summary>
        /// Capture is released first so this pane stops handling moves and the new window can take
        /// capture in StartDocking.
        /// </summary>
        private void UndockAndDrag()
        {
            ReleaseMouseCapture();
            LayoutWindow window = Undock();
            window.StartDocking(_ptGrab);
        }

        /// <summary>
        /// A release before the threshold ends the press without undocking.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            ReleaseMouseCapture();
            base.OnMouseLeftButtonUp(e);
        }

        /// <summary>
        /// Records the screen point for the threshold and the title-bar point for the window
        /// offset, then captures so moves outside the title bar still reach this pane.
        /// </summary>
        private void titleBar_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _isDragCapture = true;
            _ptCapture = NativeWindowHelper.GetCursorPos();
            _ptGrab = Mouse.GetPosition(TitleBar);
            CaptureMouse();
        }

        /// <summary>
        /// Nearest LayoutPane among the visual ancestors of child.
        /// </summary>
        public static LayoutPane Find(DependencyObject child)
        {
            return TreeHelper.FindVisualParent<LayoutPane>(child);
        }

        public bool IsCollapsed
        {
            get { return (bool) GetValue(IsCollapsedProperty); }
            set { SetValue(IsCollapsedProperty, value); }
        }

        private static void OnIsCollapsedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LayoutPane)d).OnIsCollapsedChanged();
        }

        private void OnIsCollapsedChanged()
        {
            InitTitleBarProps();
        }

        public static readonly DependencyProperty IsCollapsedProperty =
            DependencyProperty.Register("IsCollapsed", typeof(bool), typeof(LayoutPane), new PropertyMetadata(false, OnIsCollapsedChanged));

        public TabsPlacement TabsPlacement
        {
            get { return (TabsPlacement)GetValue(TabsPlacementProperty); }
            set { SetValue(TabsPlacementProperty, value); }
        }

        private static void OnTabsPlacementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LayoutPane)d).OnTabsPlacementChanged();
        }

        private void OnTabsPlacementChanged()
        {
            InitTitleBarProps();
        }

        public static readonly DependencyProperty TabsPlacementProperty =
            DependencyProperty.Register(
                "TabsPlacement", typeof(TabsPlacement), typeof(LayoutPane),
                new PropertyMetadata(TabsPlacement.Top, OnTabsPlacementChanged)
                );


        protected static readonly DependencyPropertyKey TitleBarPlacementPropertyKey =
            DependencyProperty.RegisterReadOnly("TitleBarPlacement", typeof(PaneTitleBarPlacement), typeof(LayoutPane),
                new PropertyMetadata());

        public PaneTitleBarPlacement TitleBarPlacement
        {
            get { return (PaneTitleBarPlacement)GetValue(TitleBarPlacementPropertyKey.DependencyProperty); }
            protected set { SetValue(TitleBarPlacementPropertyKey, value); }
        }

        public static DependencyProperty TitleBarPlacementProperty => TitleBarPlacementPropertyKey.DependencyProperty;

        /// <summary>
        /// Placement first, then title visibility; called from Init, from the IsCollapsed and
        /// TabsPlacement callbacks and on each module collection change.
        /// </summary>
        protected void InitTitleBarProps()
        {
            InitTitleBarPlacement();
            InitIsTitleVisible();
        }

        /// <summary>
        /// A collapsed pane inside a LayoutSplit puts the title bar Right for a vertical split and
        /// Bottom otherwise. Otherwise TabsPlacement decides: Top gives Top, Bottom gives
        /// TopBottom, any other value TopLeft.
        /// </summary>
        protected void InitTitleBarPlacement()
        {
            if (IsCollapsed)
            {
                var split = TreeHelper.FindVisualParentSelfOmit<LayoutSplit>(this);
                if (split != null)
                {
                    TitleBarPlacement = split.Orientation == LayoutSplitOrientation.Vertical
                        ? PaneTitleBarPlacement.Right
                        : PaneTitleBarPlacement.Bottom;
                    return;
                }
            }
            switch (TabsPlacement)
            {
                case TabsPlacement.Top:
                    TitleBarPlacement = PaneTitleBarPlacement.Top;
                    break;
                case TabsPlacement.Bottom:
                    TitleBarPlacement = PaneTitleBarPlacement.TopBottom;
                    break;
                default:
                    TitleBarPlacement = PaneTitleBarPlacement.TopLeft;
                    break;
            }
        }

        private static readonly DependencyPropertyKey IsTitleVisiblePropertyKey =
            DependencyProperty.RegisterReadOnly("IsTitleVisible", typeof(bool), typeof(LayoutPane),
                new PropertyMetadata(true));

        public static readonly DependencyProperty IsTitleVisibleProperty = IsTitleVisiblePropertyKey.DependencyProperty;
        
        public bool IsTitleVisible
        {
            get { return (bool)GetValue(IsTitleVisibleProperty); }
            protected set { SetValue(IsTitleVisiblePropertyKey, value); }
        }

        /// <summary>
        /// The title is hidden only with tabs on top and Modules an IList of two or more; one
        /// module, or a Modules that is not an IList, keeps it visible.
        /// </summary>
        protected void InitIsTitleVisible()
        {
            switch (TabsPlacement)
            {
                case TabsPlacement.Top:
                    IsTitleVisible = !(Modules is IList list) || list.Count < 2;
                    break;
                case TabsPlacement.Bottom:
                    IsTitleVisible = true;
                    break;
                default:
                    IsTitleVisible = true;
                    break;
            }
        }

        public IEnumerable Modules
        {
            get => (IEnumerable)GetValue(ModulesProperty);
            set => SetValue(ModulesProperty, value);
        }

        public static readonly DependencyProperty ModulesProperty = DependencyProperty.Register(
            "Modules", typeof(IEnumerable), typeof(LayoutPane), new PropertyMetadata(OnModulesChanged));


        private static void OnModulesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LayoutPane)d).OnModulesChanged(e);
        }

        /// <summary>
        /// Moves the CollectionChanged handler from the old collection to the new one; collections
        /// without change notification are not tracked.
        /// </summary>
        private void OnModulesChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null)
            {
                var old = e.OldValue as INotifyCollectionChanged;
                if (old != null)
                {
                    old.CollectionChanged -= Modules_CollectionChanged;
                }
            }

            if (e.NewValue != null)
            {
                var val = e.NewValue as INotifyCollectionChanged;
                if (val != null)
                {
                    val.CollectionChanged += Modules_CollectionChanged;
                }
            }
        }

        /// <summary>
        /// Newly added modules are shown only if one is already the current module.
        /// </summary>
        private void Modules_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InitTitleBarProps();

            if (e.NewItems != null)
            {
                foreach (ModuleItem item in e.NewItems.OfType<ModuleItem>())
                {
                    item.IsShown = CurrentModule == item;
                }
            }
        }

        public object? CurrentModule
        {
            get => GetValue(CurrentModuleProperty);
            set => SetValue(CurrentModuleProperty, value);
        }

        /// <summary>
        /// The coerce callback lets CurrentModule be set to a module id string.
        /// </summary>
        public static readonly DependencyProperty CurrentModuleProperty =
            DependencyProperty.Register("CurrentModule", typeof(object), typeof(LayoutPane),
                new PropertyMetadata(null, OnCurrentModuleChanged, OnCurrentModuleCoerceValue));

        private static void OnCurrentModuleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LayoutPane)d).OnCurrentModuleChanged(e);
        }

        /// <summary>
        /// The outgoing module is re-evaluated and, being no longer current, loses IsShown; the
        /// incoming one is shown if its window and layout are.
        /// </summary>
        private void OnCurrentModuleChanged(DependencyPropertyChangedEventArgs e)
        {
            ModuleItem oldModule = e.OldValue as ModuleItem;

            if (oldModule != null && !_isDocking)
            {
                UpdateIsShown(oldModule);
            }

            ModuleItem? newModule = e.NewValue as ModuleItem;
            if (newModule != null)
            {
                UpdateIsShown(newModule);
            }
        }

        private static object OnCurrentModuleCoerceValue(DependencyObject d, object baseValue)
        {
            return ((LayoutPane)d).OnCurrentModuleCoerceValue(baseValue);
        }

        /// <summary>
        /// A string id becomes an open ModuleItem with that id, else a new ModuleItem from
        /// Layout.ModuleRegistrations that is not added to Modules, else stays a string. Non-string
        /// values pass unchanged.
        /// </summary>
        private object? OnCurrentModuleCoerceValue(object baseValue)
        {
            if (baseValue is string moduleId)
            {
                if (Modules != null)
                {
                    ModuleItem module = Modules.OfType<ModuleItem>()
                        .FirstOrDefault(x => x.ModuleRegistration.Id == moduleId);
                    if (module != null)
                    {
                        return module;
                    }
                }

                if (Layout != null && Layout.ModuleRegistrations != null)
                {
                    IModuleRegistration? item =
                        Layout.ModuleRegistrations.FirstOrDefault(x => x.Id == moduleId);
                    if (item != null)
                    {
                        return new ModuleItem(item);
                    }
                }
            }

            return baseValue;
        }

        public override void Init(Layout layout)
        {
            Layout = layout;
        }

        /// <summary>
        /// A pane has no child layout items.
        /// </summary>
        public override IEnumerable<LayoutItem> Items
        {
            get
            {
                yield break;
            }
        }

        /// <summary>
        /// Walks the view model's modules, but only when the Modules property is set.
        /// </summary>
        public override void UpdateIsShown()
        {
            if (Modules != null)
            {
                foreach (ModuleItem module in ViewModel!.Modules)
                {
                    UpdateIsShown(module);
                }
            }
        }

        /// <summary>
        /// Shown only if the parent window exists, is visible and not minimized, the layout is
        /// shown and the module is current; Layout must be set.
        /// </summary>
        private void UpdateIsShown(ModuleItem module)
        {
            var isShown = ParentWindow != null && ParentWindow.IsVisible &&
                          (ParentWindow.WindowState != WindowState.Minimized);
            module.IsShown = isShown && Layout.IsShown && CurrentModule == module;
        }
    }
}
