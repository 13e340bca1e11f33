/*
 * Holds the shared logger factory and forwards each assignment to CoreLib's logging as well.
 */
using CoreLib;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace NetLimiter
{
    public static class Logging
    {
        static ILoggerFactory _loggerFactory = NullLoggerFactory.Instance; 
        public static ILoggerFactory LoggerFactory
        {
            get => _loggerFactory;
            set
            {
                CoreLib.Logging.LoggerFactory = value;
                // CoreLib receives null as given, but the getter falls back to the no-op factory
                // instead.
                _loggerFactory = value ?? NullLoggerFactory.Instance;
            }
        }
    }
}
