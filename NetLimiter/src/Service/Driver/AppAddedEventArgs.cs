/*
 * Event data naming the AppId of an added application; the constructor rejects a null id.
 */
using System;

namespace NetLimiter.Service.Driver
{
    class AppAddedEventArgs : EventArgs
    {
        public AppId AppId { get; protected set; }

        public AppAddedEventArgs(AppId appId)
        {
            this.AppId = appId ?? throw new ArgumentNullException("appId");
        }
    }
}
