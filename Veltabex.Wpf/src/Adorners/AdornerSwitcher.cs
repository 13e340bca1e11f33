/*
 * Shows at most one adorner at a time: assigning a new adorner removes the previous one from its
 * layer, then adds the new one to its own element's layer.
 */
using System.Collections.Generic;
using System.Windows.Documents;

namespace Veltabex.Wpf.Adorners
{
public class AdornerSwitcher {

    Adorner _adorner = null;

    public System.Windows.UIElement Target {
        get { return (_adorner == null ? null : _adorner.AdornedElement); }
    }
    
    public Adorner Adorner {
        get { return _adorner; }
        set {
            if (_adorner != null) {
                var al = AdornerLayer.GetAdornerLayer(_adorner.AdornedElement);
                if (al != null) {
                    al.Remove(_adorner);
                }
            }
            // Assigning null only removes the current adorner, leaving none shown.
            _adorner = value;
            if (_adorner != null) {
                var al = AdornerLayer.GetAdornerLayer(_adorner.AdornedElement);
                // If the element has no adorner layer, the adorner is still stored but not
                // displayed.
                if (al != null) {
                    al.Add(_adorner);
                }
            }
        }
    }

}
}
