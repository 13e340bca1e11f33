using System.Collections.Generic;
using System.Windows;
using Veltabex.Wpf.Models;

namespace Veltabex.Wpf.Controls
{
    /// <summary>
    /// Two layout items side by side (Vertical: left and right) or stacked (Horizontal: top and
    /// bottom), sized by FirstSize and SecondSize.
    /// </summary>
    public class LayoutSplit : LayoutItem, ILayoutContainer
    {
        /// <summary>
        /// Null until Init. Items set before then are initialised by Init through Items.
        /// </summary>
        private Layout _layout;

        /// <summary>
        /// Horizontal, the default, stacks First above Second.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation",
            typeof(LayoutSplitOrientation), typeof(LayoutSplit), new PropertyMetadata(LayoutSplitOrientation.Horizontal));

        public static readonly DependencyProperty FirstProperty = DependencyProperty.Register("First",
            typeof(LayoutItem), typeof(LayoutSplit), new PropertyMetadata(OnItemChanged));

        public static readonly DependencyProperty SecondProperty = DependencyProperty.Register("Second",
            typeof(LayoutItem), typeof(LayoutSplit), new PropertyMetadata(OnItemChanged));

        /// <summary>
        /// Both sizes default to 1*, giving equal halves. Two-way binding lets a bound source
        /// receive size changes.
        /// </summary>
        public static readonly DependencyProperty FirstSizeProperty = DependencyProperty.Register("FirstSize",
            typeof(GridLength), typeof(LayoutSplit), new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star),
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty SecondSizeProperty = DependencyProperty.Register("SecondSize",
            typeof(GridLength), typeof(LayoutSplit), new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star),
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public LayoutSplitOrientation Orientation
        {
            get { return (LayoutSplitOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public LayoutItem First
        {
            get { return (LayoutItem)GetValue(FirstProperty); }
            set { SetValue(FirstProperty, value); }
        }

        public LayoutItem Second
        {
            get { return (LayoutItem)GetValue(SecondProperty); }
            set { SetValue(SecondProperty, value); }
        }

        public GridLength FirstSize
        {
            get { return (GridLength)GetValue(FirstSizeProperty); }
            set { SetValue(FirstSizeProperty, value); }
        }

        public GridLength SecondSize
        {
            get { return (GridLength)GetValue(SecondSizeProperty); }
            set { SetValue(SecondSizeProperty, value); }
        }

        static LayoutSplit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutSplit), new FrameworkPropertyMetadata(typeof(LayoutSplit)));
        }

        public LayoutSplit()
        {
        }

        /// <summary>
        /// Restores a split from a saved model; the saved sizes come back as star sizes.
        /// </summary>
        public LayoutSplit(LayoutSplitModel model)
        {
            // Saved sizes are plain numbers and always come back as star sizes. The items are set
            // while _layout is still null, so they are initialised only by a later Init.
            Orientation = model.Orientation;
            FirstSize = new GridLength(model.FirstSize, GridUnitType.Star);
            SecondSize = new GridLength(model.SecondSize, GridUnitType.Star);
            First = model.FirstModel?.ToItem();
            Second = model.SecondModel?.ToItem();
        }

        /// <summary>
        /// Only the incoming item is initialised, and only once the split has a layout; the
        /// outgoing item is left as it is.
        /// </summary>
        private static void OnItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var split = (LayoutSplit)d;
            if (split._layout != null)
                (e.NewValue as LayoutItem)?.Init(split._layout);
        }

        public override void Init(Layout layout)
        {
            _layout = layout;
            foreach (var item in Items)
                item.Init(layout);
        }

        /// <summary>
        /// Empty slots are skipped, so this yields zero, one or two items, First before Second.
        /// </summary>
        public override IEnumerable<LayoutItem> Items
        {
            get
            {
                if (First != null)
                    yield return First;
                if (Second != null)
                    yield return Second;
            }
        }

        public override void UpdateIsShown()
        {
            foreach (var item in Items)
                item.UpdateIsShown();
        }

        public override ILayoutItemModel ToModel()
        {
            return new LayoutSplitModel(this);
        }

        /// <summary>
        /// An itemOld in neither slot changes nothing.
        /// </summary>
        public void Replace(LayoutItem itemOld, LayoutItem itemNew)
        {
            if (First == itemOld)
                First = itemNew;
            else if (Second == itemOld)
                Second = itemNew;
        }

        /// <summary>
        /// Drops the item; the split then gives its place in the parent container to the item that
        /// is left, or closes itself when none is.
        /// </summary>
        public void Close(LayoutItem item)
        {
            // The remaining item is taken before the slots are cleared below.
            LayoutItem rest = First == item ? Second : First;
            ILayoutContainer parent = TreeHelper.FindVisualParentSelfOmit<ILayoutContainer>(this);

            // Both slots are emptied first so the remaining item is free to join the parent.
            First = null;
            Second = null;

            // Without a parent container the split is only left empty.
            if (rest == null)
                parent?.Close(this);
            else
                parent?.Replace(this, rest);
        }
    }
}
