namespace Veltabex.Wpf.Controls
{
    /// <summary>
    /// A module the host offers to the layout: its id, titles, default window size and how to
    /// create it.
    /// </summary>
    public interface IModuleRegistration
    {
        string Id { get; }
        string Name { get; }
        string ShortName { get; }
        double DefaultWidth { get; }
        double DefaultHeight { get; }

        object CreateInstance();
    }
}
