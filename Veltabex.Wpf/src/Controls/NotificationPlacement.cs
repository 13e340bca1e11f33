namespace Veltabex.Wpf.Controls
{
    /// <summary>
    /// Corner of the working area a NotifWindow slides into; the first word is the side it slides
    /// in from.
    /// </summary>
    public enum NotificationPlacement
    {
        LeftTop,
        LeftBottom,
        TopLeft,
        TopRight,
        RightTop,
        RightBottom,
        BottomLeft,
        BottomRight,
    }
}
