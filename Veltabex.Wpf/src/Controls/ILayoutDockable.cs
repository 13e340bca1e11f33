using System.Windows;
using System.Windows.Controls;

namespace Veltabex.Wpf.Controls
{
    public interface ILayoutDockable
    {
        /// <summary>
        /// The layout the item belongs to; docking is refused while it is null.
        /// </summary>
        Layout Layout { get; }
        /// <summary>
        /// Takes this item out of its layout and returns the floating window that now holds it.
        /// </summary>
        LayoutWindow Undock();
    }
}
