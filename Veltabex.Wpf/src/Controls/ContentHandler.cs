/*
 * A handler turns arbitrary content into an object with an id, names, a settable size and a method
 * that builds its displayed content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Veltabex.Wpf.Controls
{
    public interface IContentHandler
    {
        IContentObject Create(object content);
    }

    public interface IContentObject
    {
        string Id { get; }
        string Name { get; }
        string ShortName { get; }

        int Width { get; set; }
        int Height { get; set; }

        object CreateContent();
    }
}
