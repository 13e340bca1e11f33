using System;
using System.Configuration;

namespace DorviRix
{
    public class Ip2Location
    {
        /// <summary>
        /// The local Ip2LocVersion.xml lies in the program's folder.
        /// </summary>
        public static string GetDefaultLocalVersionPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory + "\\Ip2LocVersion.xml";
        }

        /// <summary>
        /// The remote base comes from the appSettings key "Ip2LocRemoteBase" of the caller's config file.
        /// </summary>
        public static string GetDefaultRemoteVersionPath()
        {
            return ConfigurationManager.AppSettings["Ip2LocRemoteBase"] + "/Ip2LocVersion.xml";
        }
    }
}
