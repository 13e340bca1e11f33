using System.Windows.Controls;

namespace Veltabex.Wpf.Controls
{
    /// <summary>
    /// Title bar of a LayoutPane; dragging it tears the pane off.
    /// </summary>
    public class PaneTitleBar : ContentControl
    {
    }
}
