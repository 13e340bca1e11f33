namespace Veltabex.Wpf.Controls
{
    /// <summary>
    /// Optional for a module instance: told when it is started, stopped, shown and hidden.
    /// </summary>
    public interface IModule
    {
        void OnStarted();
        void OnStopped();
        void OnIsShownChanged(bool isShown);
    }
}
