/*
 * Plain holder for a client application's name and path and whether it needs elevation.
 */
using System.Runtime.CompilerServices;

using Microsoft.Extensions.Logging;
using System.Security.Principal;

namespace NetLimiter.Service
{   
    public class ClientInfo
    {
        public string AppName { get; set; }
        public string AppPath { get; set; }
        public bool IsElevationRequired { get; set; }
    }
}
