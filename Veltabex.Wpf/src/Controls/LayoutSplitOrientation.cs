/*
 * Two split directions; Horizontal is zero, so it is the default value.
 */
namespace Veltabex.Wpf.Controls
{
    public enum LayoutSplitOrientation
    {
        Horizontal = 0,
        Vertical,
    }
}
