namespace CoreLib
{
    using System.Net;

    /// <summary>
    /// The WebClient the data package updater downloads with.
    /// </summary>
    public class WebClientEx : WebClient
    {
    }
}
