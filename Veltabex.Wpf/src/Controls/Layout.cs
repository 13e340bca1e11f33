using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using Veltabex.Wpf.Models;

namespace Veltabex.Wpf.Controls
{
    public abstract class LayoutItem : System.Windows.Controls.Control
    {
        /// <summary>
        /// Hands the owning layout down to this item and, for splits, to every item below it.
        /// </summary>
        public abstract void Init(Layout layout);
        public abstract IEnumerable<LayoutItem> Items { get; }
        public abstract void UpdateIsShown();
        public abstract ILayoutItemModel ToModel();
    }

    [System.Windows.Markup.ContentProperty(nameof(Content))]
    [System.Windows.TemplatePart(Name = "PART_Layout", Type = typeof(System.Windows.Controls.Grid))]
    public class Layout : System.Windows.Controls.Control, ILayoutContainer
    {
        /// <summary>
        /// Marked serializable so the saved arrangement can be written out; ContentModel must hold
        /// serializable models for that to succeed.
        /// </summary>
        [Serializable]
        public class Model
        {
            public object ContentModel { get; set; }

            public Model() { }

            public Model(Layout item)
            {
                // An empty layout saves a null ContentModel, which FromModel turns back into null
                // content.
                if (item.Content != null)
                    this.ContentModel = item.Content.ToModel();
            }
        }

        /// <summary>
        /// Shared by every Layout instance, since it is static.
        /// </summary>
        public static IContentHandler ContentHandler { get; set; }

        /// <summary>
        /// The modules that panes and windows of this layout can open, looked up by id.
        /// </summary>
        public IEnumerable<IModuleRegistration> ModuleRegistrations { get; set; }

        public Window ParentWindow => Window.GetWindow(this);

        public static readonly DependencyProperty IsShownProperty = DependencyProperty.Register("IsShown",
            typeof(bool), typeof(Layout), new PropertyMetadata(true, (d, e) => ((Layout)d).Content?.UpdateIsShown()));

        /// <summary>
        /// False while the host hides the whole layout; no module of its panes then counts as shown.
        /// </summary>
        public bool IsShown
        {
            get { return (bool)GetValue(IsShownProperty); }
            set { SetValue(IsShownProperty, value); }
        }

        RelayCommand _openWndCmd;
        /// <summary>
        /// Registered under the name PreviewLayoutClose but with bubbling routing, so it travels
        /// upward from the source despite the Preview prefix.
        /// </summary>
        public static readonly System.Windows.RoutedEvent LayoutCloseEvent
            = System.Windows.EventManager.RegisterRoutedEvent("PreviewLayoutClose",
                System.Windows.RoutingStrategy.Bubble,
                typeof(System.Windows.RoutedEventHandler),
                typeof(Layout));

        public static readonly System.Windows.DependencyProperty ContentProperty =
            System.Windows.DependencyProperty.Register("Content", typeof(LayoutItem), typeof(Layout),
            new System.Windows.PropertyMetadata(OnContentChanged));

        public LayoutItem Content
        {
            get { return (LayoutItem)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        static void OnContentChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            (d as Layout).OnContentChanged(e);
        }

        void OnContentChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // New content learns its layout at once, before it joins the visual tree.
            this.Content?.Init(this);
        }

        public static readonly System.Windows.DependencyProperty PaneDockMenuProperty =
            System.Windows.DependencyProperty.Register("PaneDockMenu", typeof(System.Windows.Controls.ContextMenu), typeof(Layout),
            new System.Windows.PropertyMetadata());

        public System.Windows.Controls.ContextMenu PaneDockMenu
        {
            get { return (System.Windows.Controls.ContextMenu)GetValue(PaneDockMenuProperty); }
            set { SetValue(PaneDockMenuProperty, value); }
        }

        public static readonly System.Windows.DependencyProperty WindowDockMenuProperty
            = System.Windows.DependencyProperty.Register("WindowDockMenu", typeof(System.Windows.Controls.ContextMenu), typeof(Layout),
            new System.Windows.PropertyMetadata());

        public System.Windows.Controls.ContextMenu WindowDockMenu
        {
            get { return (System.Windows.Controls.ContextMenu)this.GetValue(WindowDockMenuProperty); }
            set { SetValue(WindowDockMenuProperty, value); }
        }

        public ICommand OpenWindowCommand { get { return this._openWndCmd; } }

        static Layout()
        {
            // Points the default style key at this type so the Layout template from the theme is
            // applied.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(Layout), new FrameworkPropertyMetadata(typeof(Layout)));
        }

        public Layout()
        {
            this.Init();
        }

        void Init()
        {
            this._openWndCmd = new RelayCommand(OnOpenWindow);
        }

        /// <summary>
        /// The command parameter (a ModuleItem or a module id) becomes the module of a new floating
        /// window, which opens at screen centre.
        /// </summary>
        void OnOpenWindow(object content)
        {
            var wnd = CreateWindow(content);
            wnd.Show();
        }

        public LayoutWindow CreateWindow(object module = null)
        {
            var newWnd = new LayoutWindow(this, module)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            // The owner comes from the new window's MainWindow rather than the window that hosts
            // this layout.
            newWnd.Owner = newWnd.MainWindow;
            return newWnd;
        }

        Grid _layoutEl;
        public Grid LayoutElement { get { return this._layoutEl; } }

        public override void OnApplyTemplate()
        {
            // Stays null if the template has no Grid named PART_Layout, so callers of
            // LayoutElement must allow for null.
            this._layoutEl = this.Template.FindName("PART_Layout", this) as Grid;            
            base.OnApplyTemplate();
        }

        public LayoutModel ToModel()
        {
            return new LayoutModel(this);
        }

        /// <summary>
        /// Creates a <see cref="LayoutItem"/> from a <paramref name="model"/>.
        /// </summary>
        /// <param name="model">A split or pane model.</param>
        /// <returns>The created item, or null if the model is not recognized.</returns>
        public static LayoutItem FromModel(object model)
        {
            // Each model builds its own item; any other type, including null, yields null, so a
            // restored layout may be empty.
            return (model as ILayoutItemModel)?.ToItem();
        }

        #region ILayoutContainer Interface

        public void Split(LayoutSplitOrientation orientation, int ix, LayoutItem itemToAdd)
        {
            // Content is cleared before the split is built so the old item is detached from this
            // layout before it becomes a child of the split; without this it would still have this
            // layout as its parent when the split adopts it.
            var content = this.Content;
            this.Content = null;

            var splitItem = new LayoutSplit()
            {
                Orientation = orientation,
            };

            // An index of 0 puts the new item first (left or top); any other value, including
            // negative, puts it second.
            if (ix == 0)
            {
                splitItem.First = itemToAdd;
                // When the layout was empty, this side of the split is null.
                splitItem.Second = content;
            }
            else
            {
                splitItem.First = content;
                splitItem.Second = itemToAdd;
            }

            this.Content = splitItem;
        }

        /// <summary>
        /// The whole content is swapped for itemNew regardless of which item is passed as itemOld.
        /// </summary>
        public void Replace(LayoutItem itemOld, LayoutItem itemNew)
        {
            this.Content = itemNew;
        }

        /// <summary>
        /// Closing any item empties the whole layout, since the layout holds a single root item.
        /// </summary>
        public void Close(LayoutItem item)
        {
            this.Content = null;
        }
        
        #endregion
    }
}
