/*
 * Event data telling whether the Base Filtering Engine is now running.
 */
using System;

namespace NetLimiter.Service.Driver
{
    class BfeChangedEventArgs : EventArgs
    {
        public bool IsRunning { get; }

        public BfeChangedEventArgs(bool isRunning)
        {
            IsRunning = isRunning;
        }
    }
}
