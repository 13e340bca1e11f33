/*
 * A container that can swap one layout item for another, or close one.
 */
using System.Windows;
using System.Windows.Controls;

namespace Veltabex.Wpf.Controls
{
    public interface ILayoutContainer
    {
        void Replace(LayoutItem itemOld, LayoutItem itemNew);
        void Close(LayoutItem item);
    }
}
