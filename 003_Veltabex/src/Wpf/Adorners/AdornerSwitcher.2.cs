using System.Windows;
using System.Windows.Documents;

namespace Veltabex.WPF.Adorners
{
    public class AdornerSwitcher
    {
        private Adorner _adorner;

        public UIElement Target => _adorner?.AdornedElement;

        /// <summary>
        /// Setting this removes the old adorner from its layer before adding the new one. Null only
        /// clears. Setting the same instance removes it, then adds it again.
        /// </summary>
        public Adorner Adorner
        {
            get { return _adorner; }
            set
            {
                if (_adorner != null)
                {
                    // The layer is null when the element has no adorner layer above it, so the
                    // remove is skipped.
                    var layer = AdornerLayer.GetAdornerLayer(_adorner.AdornedElement);
                    layer?.Remove(_adorner);
                }

                _adorner = value;
                if (_adorner != null)
                {
                    var layer = AdornerLayer.GetAdornerLayer(_adorner.AdornedElement);
                    layer?.Add(_adorner);
                }
            }
        }
    }
}
