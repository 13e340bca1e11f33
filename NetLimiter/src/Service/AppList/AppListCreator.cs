/*
 * Builds the lists of store apps and Windows services offered for choosing applications, and finds
 * listed apps whose executable is gone. Services are enumerated through ServiceController, and
 * each name is turned into a service SID. That SID is then paired with the display name,
 * description and image path read from the service's key under HKLM. GetSvcItem goes the other
 * way, resolving a service SID to a name before doing the same registry read.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;

namespace NetLimiter.Service.AppList
{
    public static class AppListCreator
    {
        public static List<AppListStoreItem> GetStoreApps()
        {
            return StoreAppHelper.GetStoreApps();
        }

        public static List<AppListSvcItem> GetServices()
        {
            var appsList = new List<AppListSvcItem>();

            // in case
            try
            {
                // Both try blocks swallow errors. A service that fails is left out, and if
                // enumeration itself fails the result is an empty list rather than an exception.
                foreach (var svcController in System.ServiceProcess.ServiceController.GetServices())
                {
                    // in case
                    try
                    {
                        var sid = Sid.FromServiceName(svcController.ServiceName);
                        var si = CreateServiceItem(sid, svcController.ServiceName);

                        appsList.Add(si);

                    }
                    catch { }
                }
            }
            catch { }

            return appsList;
        }

        public static AppListSvcItem GetSvcItem(Sid sid)
        {
            // Returns null at once for SIDs that are not service SIDs, and also when no service
            // name can be resolved.
            if (!sid.IsServiceSid)
                return null;

            var svcName = NLInterop.AppIdHelper.GetSvcNameFromSid(sid.Bytes);

            if (svcName == null)
                return null;

            return CreateServiceItem(sid, svcName);
        }

        private static AppListSvcItem CreateServiceItem(Sid sid, string svcName)
        {

            var item = new AppListSvcItem();

            using (var hklm = RegistryKey.OpenBaseKey(
                            Microsoft.Win32.RegistryHive.LocalMachine,
                            Microsoft.Win32.RegistryView.Default))
            {
                // If the service key is absent, OpenSubKey returns null and the reads below throw.
                // GetServices then drops that service, while GetSvcItem passes the exception to
                // its caller.
                using (var keySvc = hklm.OpenSubKey(@"System\CurrentControlSet\Services\" + svcName))
                {
                    item.Name = svcName;
                    item.Sid = sid;
                    item.DisplayName = IndirectString.Translate(keySvc.GetValue("DisplayName") as string, svcName);
                    item.Description = IndirectString.Translate(keySvc.GetValue("Description") as string, null);
                    // ExpandEnvironmentVariables throws on null, so a service without an ImagePath
                    // value fails the same way.
                    item.Path = Environment.ExpandEnvironmentVariables(keySvc.GetValue("ImagePath") as string);
                }
            }

            return item;
        }

        public static List<AppId> GetRemovedApps(List<AppInfo> apps)
        {
            var removedAppIds = new List<AppId>();

            // find removed apps
            foreach (var app in apps)
            {
                try
                {
                    // An app counts as present when its path is the literal "system" in any case,
                    // or names an existing file. If this check throws, control falls through the
                    // catch and the app is reported as removed.
                    if (app.AppId.Path.Equals("system", StringComparison.InvariantCultureIgnoreCase) || File.Exists(app.AppId.Path))
                    {
                        continue;
                    }
                }
                catch { }

                removedAppIds.Add(app.AppId);
            }
            return removedAppIds;
        }
    }
}
