namespace Veltabex.Wpf.Controls
{
    public enum TabsPlacement
    {
        Top,
        Bottom,
    }
}
