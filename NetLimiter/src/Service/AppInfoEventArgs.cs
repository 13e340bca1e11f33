/*
 * Event argument carrying the AppInfo that an event refers to.
 */
using System;

namespace NetLimiter.Service
{
    public class AppInfoEventArgs : EventArgs
    {
        public AppInfo Info { get; internal set; }

        public AppInfoEventArgs(AppInfo info)
        {
            Info = info;
        }
    }
}
