using System;
using System.Security.Principal;

namespace NLInterop
{
    public static class AppIdHelper
    {
        const string ServiceDomain = "NT SERVICE\\";

        /// <summary>
        /// The account name of a SID ("DOMAIN\name"), or null when the SID maps to no account.
        /// </summary>
        public static string GetSidName(byte[] sid)
        {
            try
            {
                return new SecurityIdentifier(sid, 0).Translate(typeof(NTAccount)).Value;
            }
            catch (IdentityNotMappedException)
            {
                return null;
            }
        }

        /// <summary>
        /// The name of the service a service SID stands for: its account is "NT SERVICE\name".
        /// Null when the SID names no service.
        /// </summary>
        public static string GetSvcNameFromSid(byte[] sid)
        {
            var name = GetSidName(sid);

            if (name == null || !name.StartsWith(ServiceDomain, StringComparison.OrdinalIgnoreCase))
                return null;

            return name.Substring(ServiceDomain.Length);
        }
    }
}
