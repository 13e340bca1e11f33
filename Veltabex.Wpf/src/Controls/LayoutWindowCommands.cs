/*
 * Defines seven routed UI commands for layout windows as static properties, each created once in
 * the static constructor. The class binds no handler, so what a command does depends on the
 * command bindings that elements register for it.
 */
using System.Windows;
using System.Windows.Input;

namespace Veltabex.Wpf.Controls
{
    /// <summary>
    /// Handles commands for window controls.
    /// </summary>
    public static class LayoutWindowCommands
    {
        /// <summary>
        /// The private setters make the static constructor the only place these commands are
        /// assigned.
        /// </summary>
        public static RoutedUICommand Close { get; private set; }
        public static RoutedUICommand Minimize { get; private set; }
        public static RoutedUICommand Maximize { get; private set; }
        public static RoutedUICommand DockMenu { get; private set; }
        public static RoutedUICommand Dock { get; private set; }
        public static RoutedUICommand Undock { get; private set; }
        public static RoutedUICommand Open { get; private set; }

        static LayoutWindowCommands()
        {
            // Each command carries display text, a name, and LayoutWindow as its owner type.
            Close = new RoutedUICommand("Close Layout Window", "LayoutWindowClose", typeof(LayoutWindow));
            Minimize = new RoutedUICommand("Minimize Layout Window", "LayoutWindowMinimize", typeof(LayoutWindow));
            Maximize = new RoutedUICommand("Maximize Layout Window", "LayoutWindowMaximize", typeof(LayoutWindow));
            DockMenu = new RoutedUICommand("Show Dock Context Menu", "LayoutWindowDockMenu", typeof(LayoutWindow));
            Dock = new RoutedUICommand("Dock Layout Window", "LayoutWindowDock", typeof(LayoutWindow));
            Undock = new RoutedUICommand("Undock Layout Window", "LayoutWindowUndock", typeof(LayoutWindow));
            Open = new RoutedUICommand("Open Window Command", "LayoutWindowOpen", typeof(LayoutWindow));
        }
    }
    
}
