using System.Windows.Controls;

namespace Veltabex.Wpf.Controls
{
    /// <summary>
    /// Button used for the template parts of EditBox.
    /// </summary>
    public class PathButton : Button
    {
    }
}
