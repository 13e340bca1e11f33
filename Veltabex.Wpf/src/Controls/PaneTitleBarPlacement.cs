namespace Veltabex.Wpf.Controls
{
    public enum PaneTitleBarPlacement
    {
        Top,
        Bottom,
        Right,
        TopBottom,
        TopLeft,
    }
}
