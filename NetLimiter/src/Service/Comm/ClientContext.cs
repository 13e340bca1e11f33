/*
 * Holds the state kept for one connected client. The constructor requires a non-null session id
 * and callback channel, and identity and flags are assigned later from inside the assembly.
 * ConnectionEventArgs carries one such context in an event.
 */
using System;
using System.ServiceModel;

namespace NetLimiter.Service.Comm
{
    class ClientContext
    {
        public string SessionId { get; protected set; }
        public INLServiceCallback Callback { get; protected set; }

        public string ClientId { get; internal set; }
        /// <summary>
        /// Elevation counts as required until something sets it otherwise.
        /// </summary>
        public bool IsElevationRequired { get; internal set; } = true;
        public bool IsHandlingFwrs { get; set; }

        public string AppName { get; internal set; }
        public string AppPath { get; internal set; }
        public bool IsRemote { get; internal set; }

        public ClientContext(string sessionId, INLServiceCallback callback)
        {
            this.SessionId = sessionId ?? throw new ArgumentNullException("sessionId");
            this.Callback = callback ?? throw new ArgumentNullException("callback");
        }
    }
    class ConnectionEventArgs : EventArgs
    {
        public ClientContext Client { get; }

        public ConnectionEventArgs(ClientContext client)
        {
            Client = client;
        }
    }
}
