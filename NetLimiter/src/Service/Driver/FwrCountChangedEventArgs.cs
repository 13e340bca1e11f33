/*
 * Event data carrying the new Fwr count as an unsigned value.
 */
using System;

namespace NetLimiter.Service.Driver
{
    class FwrCountChangedEventArgs : EventArgs
    {
        public uint Count { get; }

        public FwrCountChangedEventArgs(uint count)
        {
            Count = count;
        }
    }
}
