/*
 * Draws a small gray triangle on a header element to mark the sort direction, and adds or removes
 * itself through that element's adorner layer. SortDirection picks the glyph each time OnRender
 * runs.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Veltabex.Wpf.Adorners
{
    public class ListViewHeaderAdorner : Adorner
    {
        public int SortDirection { get; set; }
        /// <summary>
        /// Any negative value gives the downward triangle; zero and positive values both give the
        /// upward one.
        /// </summary>
        public Geometry SortDirectionGlyph => SortDirection < 0 ? DescGeometry : AscGeometry;

        public static Geometry AscGeometry = Geometry.Parse("M 0,3.5 L 8,3.5 L 4,0 Z");
        public static Geometry DescGeometry = Geometry.Parse("M 0,0 L 8,0 L 4,3.5 Z");

        public ListViewHeaderAdorner(UIElement adornedElement) : base(adornedElement) { }
        public ListViewHeaderAdorner(UIElement adornedElement, int sortDirection) : base(adornedElement)
        {
            SortDirection = sortDirection;
        }

        /// <summary>
        /// Adds the glyph to the header's adorner layer; Hide takes it off again.
        /// </summary>
        public void Show()
        {
            AdornerLayer.GetAdornerLayer(AdornedElement)?.Add(this);
        }

        public void Hide()
        {
            AdornerLayer.GetAdornerLayer(AdornedElement)?.Remove(this);
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            // The glyph's left edge starts at the element's horizontal middle, so for a width of
            // 100 it spans x 50 to 58.
            dc.PushTransform(new TranslateTransform(AdornedElement.RenderSize.Width / 2, 0));
            dc.DrawGeometry(Brushes.Gray, null, SortDirectionGlyph);
            dc.Pop();
        }
    }
}
