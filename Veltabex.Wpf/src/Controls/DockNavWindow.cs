using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Veltabex.Wpf.Controls
{
    /// <summary>
    /// Floating Docking Navigation window which used when moving Undock in a LayoutWindow.
    /// </summary>
    [TemplatePart(Name = "PART_Container", Type = typeof(Grid))]
    class DockNavWindow : Window
    {
        #region Properties

        /// <summary>
        /// Get the current instance of DockNavWindow.
        /// </summary>
        public static DockNavWindow Current { get; protected set; }

        /// <summary>
        /// Get the DockNavWindow.PART_Container Grid.
        /// </summary>
        public Grid Container { get; protected set; }

        #endregion Properties

        static DockNavWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DockNavWindow), new FrameworkPropertyMetadata(typeof(DockNavWindow)));
            WindowStyleProperty.OverrideMetadata(typeof(DockNavWindow), new FrameworkPropertyMetadata(WindowStyle.None));
            ResizeModeProperty.OverrideMetadata(typeof(DockNavWindow), new FrameworkPropertyMetadata(ResizeMode.NoResize));
            AllowsTransparencyProperty.OverrideMetadata(typeof(DockNavWindow), new FrameworkPropertyMetadata(true));
        }

        public DockNavWindow()
        {
            Focusable = false;
            Topmost = true;
            ShowInTaskbar = false;

            // Attached to the main window so this topmost overlay closes when the application
            // does; Application.Current.MainWindow must exist at construction.
            Application.Current.MainWindow.Closing += new CancelEventHandler(MainWindow_Closing);
        }

        /// <summary>
        /// Handle main window closing event, to close floating window.
        /// </summary>
        /// <param name="sender">Event sender, ignored.</param>
        /// <param name="e">Event arguments, ignored.</param>
        void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (sender is Window)
            {
                (sender as Window).Closing -= new CancelEventHandler(MainWindow_Closing);
            }
            Close();
            // Cleared so a later Create builds a new window instead of reusing the closed one.
            Current = null;
        }

        /// <summary>
        /// Get Docking navigation window PART_Container Grid.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Container = Template.FindName("PART_Container", this) as Grid;
            if (Container == null)
                throw new Exception("DockNavWindow: Failed to find PART_Container.");
        }

        /// <summary>
        /// Create a instance of DockNavWindow.
        /// </summary>
        /// <param name="navigator">Navigator to show.</param>
        public static void Create(DockNavigator navigator)
        {
            if (Current == null)
            {
                Current = new DockNavWindow();
            }
            else
            {
                // A window still hosting a navigator is left as it is, so one drag positions and
                // shows it only once.
                if (Current.Container.Children.Count != 0)
                    return;
            }

            // set _dockNavWnd size/placement to cover app area
            var dpiHelper = new DpiHelper(navigator.Layout.ParentWindow);
            var ptNavigator = dpiHelper.FromScreen(navigator.Layout.LayoutElement.PointToScreen(new Point()));
            Current.Left = ptNavigator.X;
            Current.Top = ptNavigator.Y;
            Current.Width = navigator.Layout.LayoutElement.ActualWidth;
            Current.Height = navigator.Layout.LayoutElement.ActualHeight;
            Current.Topmost = true;
            Current.ShowActivated = false;

            // Shown before adding the navigator, so the template is applied and Container is set;
            // on the first call Container is null until then.
            Current.Show();
            Current.Container.Children.Add(navigator);
        }

        /// <summary>
        /// Hide docking navigation window and clear children in PART_Container Grid.
        /// </summary>
        public void HideAndClear()
        {
            Container.Children.Clear();
            Hide();
        }
    }
}
