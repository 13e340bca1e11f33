/*
 * Event data carrying one application path, settable only inside the assembly.
 */
using System;

namespace NetLimiter.Service
{
    public class AppPathEventArgs : EventArgs
    {
        public string Path { get; internal set; }

        public AppPathEventArgs(string path)
        {
            Path = path;
        }
    }
}
