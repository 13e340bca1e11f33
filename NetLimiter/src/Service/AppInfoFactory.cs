/*
 * Builds descriptive information for an application identified by an AppId, and the kind of SID it
 * carries decides whether that is a service record, a store-app record or a plain one. GetAppInfo
 * picks the type, and the matching Init method fills it. Both special kinds first run the plain
 * file-version step. Every lookup swallows exceptions, so a failure keeps only the fields set
 * before it.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using NetLimiter.Service.AppList;
using NLInterop;
using System.Diagnostics;
using System.IO;

namespace NetLimiter.Service
{
    internal class AppInfoFactory
    {
        /// <summary>
        /// This is cached once per factory instance, so lookups through this factory do not see
        /// services installed or renamed later.
        /// </summary>
        private ServiceController[] _services;
        public ServiceController[] Services
        {
            get
            {
                if (_services == null)
                    _services = ServiceController.GetServices();
                return _services;
            }
        }

        public AppInfo GetAppInfo(AppId appId)
        {
            // The service check runs before the store-app check, so a SID that matches both is
            // treated as a service.
            if (!appId.IsSidEmpty && appId.Sid.IsServiceSid)
            {
                var svcInfo = new SvcAppInfo(appId);
                InitSvcAppInfo(svcInfo, appId);
                return svcInfo;
            }

            if (!appId.IsSidEmpty && appId.Sid.IsStoreAppSid)
            {
                var storeAppInfo = new StoreAppInfo(appId);
                InitStoreAppInfo(storeAppInfo, appId);
                return storeAppInfo;
            }

            var regular = new AppInfo(appId);
            InitAppInfo(regular, appId);
            return regular;
        }

        private void InitAppInfo(AppInfo info, AppId appId)
        {
            // A missing file leaves all version fields unset rather than failing.
            if(!File.Exists(appId.Path))
                return;
            try
            {
                var vi = FileVersionInfo.GetVersionInfo(appId.Path);
                info.ProductName = TrimAppString(vi.ProductName);
                info.FileDescription = TrimAppString(vi.FileDescription);
                info.FileVersion = TrimAppString(vi.FileVersion);
                info.ProductVersion = TrimAppString(vi.ProductVersion);
                info.CompanyName = TrimAppString(vi.CompanyName);
            }            
            catch
            {
            }
        }        

        public void InitSvcAppInfo(SvcAppInfo info, AppId appId)
        {
            InitAppInfo(info, appId);
            try
            {
                // If no service name can be resolved, neither ServiceName nor ServiceDesc is set.
                var svcName = AppIdHelper.GetSvcNameFromSid(appId.Sid.Bytes);
                if (svcName == null)
                    return;

                info.ServiceName = svcName;
                // Matches the service name ignoring case, and ServiceDesc receives the display
                // name of the first match.
                var svc = Services?.FirstOrDefault(x => string.Compare(x.ServiceName, svcName, true) == 0);
                if(svc != null)
                    info.ServiceDesc = svc.DisplayName;
            }
            catch
            {
            }
        }

        public void InitStoreAppInfo(StoreAppInfo info, AppId appId)
        {
            InitAppInfo(info, appId);
            try
            {
                var app = StoreAppHelper.GetStoreApp(appId.Sid);                
                if (app == null)
                    return;

                // Package details are stored before the manifest is read, so a failing manifest
                // read still leaves them set.
                info.PackageId = app.PackageId;
                info.PackageFolder = app.Folder;
                info.PackageDisplayName = app.DisplayName;

                var reader = new LiteManifestReader(info.PackageFolder);

                info.IconPath = reader.GetAppIcon44(appId.Path);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null for null input instead of throwing.
        /// </summary>
        private static string TrimAppString(string str)
        {
            return str?.Trim();
        }
    }    
}
