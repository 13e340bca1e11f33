using System.Windows;
using System.Windows.Controls;

namespace Veltabex.WPF.Controls
{
    public interface ILayoutDockable
    {
        /// <summary>
        /// Docking runs as Start, then either Cancel or Finish, all with the same navigator.
        /// </summary>
        void StartDocking(DockNavigator dockNav);
        void CancelDocking(DockNavigator dockNav);
        void FinishDocking(DockNavigator dockNav);
        /// <summary>
        /// Removes this item from its layout and returns it as a pane.
        /// </summary>
        LayoutPane Detach();
        Layout FindLayout();
    }
}
