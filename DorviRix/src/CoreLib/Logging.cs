namespace CoreLib
{
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// The logger factory that the host hands to CoreLib; null until one is set.
    /// </summary>
    public static class Logging
    {
        public static ILoggerFactory LoggerFactory { get; set; }
    }
}
