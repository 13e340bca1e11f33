using System;
using System.Windows;
using System.Windows.Controls;

namespace Veltabex.Wpf.Controls
{
    /// <summary>
    /// smart/robust menuitem
    /// it is recommand to disable the menu if there is no action in the menu in its owner (there is no unvisible item in the owner)
    /// </summary>
    public class SmartMenuItem : MenuItem
    {
        private ItemsControl _parent;

        protected override void OnInitialized(EventArgs e)
        {
            // Starts collapsed; its visibility is left to bindings or styles.
            Visibility = Visibility.Collapsed;
            base.OnInitialized(e);
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);

            // Only a ContextMenu parent gets the Opened hook; it is moved from the old parent to the
            // new one.
            if (_parent is ContextMenu oldCm)
            {
                oldCm.Opened -= OnMenuOpened;
            }
            _parent = TreeHelper.FindVisualParentSelfOmit<ItemsControl>(this);
            if (_parent != null)
            {
                var cm = _parent as ContextMenu;
                if (cm != null)
                {
                    cm.Opened += OnMenuOpened;
                }
            }
        }

        private void OnMenuOpened(object sender, RoutedEventArgs e)
        {
            HideOddSeparators();
        }

        /// <summary>
        /// Collapses a separator that directly follows another visible separator, or that is the
        /// last item, and also collapses the separator before a trailing one when no visible item
        /// lies between them. A leading separator is not hidden.
        /// </summary>
        public void HideOddSeparators()
        {
            bool hasFirst = false;

            if (_parent == null)
            {
                return;
            }
            var count = _parent.Items.Count;
            Separator sep = null;
            foreach (var v in _parent.Items)
            {
                count--;
                var ui = v as UIElement;
                if (ui is Separator)
                {
                    if (hasFirst || count == 0)
                    {
                        ui.Visibility = Visibility.Collapsed;
                        if (count == 0 && sep != null)
                        {
                            sep.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        sep = ui as Separator;
                        ui.Visibility = Visibility.Visible;
                        hasFirst = true;
                    }
                }
                else if (ui == null || ui.IsVisible)
                {
                    hasFirst = false;
                    sep = null;
                }
            }
        }
    }
}
