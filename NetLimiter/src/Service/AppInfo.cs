/*
 * Describes an application by its id plus version-resource strings and a file timestamp read from
 * the executable. Create chooses a service, store or plain variant from the Sid and fills it
 * through UpdateInfo. CheckFileCreationTime later tells whether the file's timestamp has moved
 * since then. GetIsDead decides whether an id still points to a usable application, and AppInfoCtx
 * caches data shared across lookups.
 */
using System;

using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using NetLimiter.Service.AppList;
using System.ServiceProcess;

namespace NetLimiter.Service
{
    [DataContract]
    [KnownType(typeof(SvcAppInfo))]
    [KnownType(typeof(StoreAppInfo))]
    [Serializable]
    public class AppInfo
    {
        [DataMember]
        public AppId AppId { get; protected set; }

        [DataMember]
        public DateTime SysCreated { get; set; } = DateTime.MinValue;

        [DataMember]
        public string CompanyName { get; set; }

        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public string ProductVersion { get; set; }

        [DataMember]
        public string FileDescription { get; set; }

        [DataMember]
        public string FileVersion { get; set; }

        [DataMember]
        public List<string> Tags { get; set; }

        public AppInfo(AppId appId)
        {
            this.AppId = appId ?? throw new ArgumentNullException(nameof(appId));
        }        

        /// <summary>
        /// Each read has its own try, so unreadable version data leaves those strings unchanged but
        /// the timestamp is still recorded, and the reverse.
        /// </summary>
        public virtual void UpdateInfo(AppInfoCtx ctx = null)
        {
            try
            {
                var fileVersionInfo = FileVersionInfo.GetVersionInfo(AppId.Path);
                this.ProductName = FixAppString(fileVersionInfo.ProductName);
                this.FileDescription = FixAppString(fileVersionInfo.FileDescription);
                this.FileVersion = FixAppString(fileVersionInfo.FileVersion);
                this.ProductVersion = FixAppString(fileVersionInfo.ProductVersion);
                this.CompanyName = FixAppString(fileVersionInfo.CompanyName);
            }
            catch
            { }

            try
            {
                var creationTime = File.GetCreationTimeUtc(AppId.Path);
                var writeTime = File.GetLastWriteTimeUtc(AppId.Path);

                // Stores the later of creation and last write, so both a copied file (new creation
                // time, old write time) and an updated one count.
                SysCreated = creationTime < writeTime ?  writeTime : creationTime;
            }
            catch
            { }
        }

        public bool CheckFileCreationTime()
        {
            try
            {
                // Compares the same UTC later-of-creation-and-write value that UpdateInfo stores.
                var creationTime = File.GetCreationTimeUtc(AppId.Path);
                var writeTime = File.GetLastWriteTimeUtc(AppId.Path);
                // True when the timestamp differs from SysCreated, meaning the file changed after
                // UpdateInfo; false when it matches or the file can't be read.
                return SysCreated != (creationTime < writeTime ? writeTime : creationTime);
            }
            catch
            {
                return false;
            }
        }

        internal static string FixAppString(string str)
        {
            // Null becomes an empty string, so the version properties set through here are never
            // null.
            return str?.Trim().MakeXmlValid() ?? "";
        }

        public static AppInfo Create(AppId appId, AppInfoCtx ctx = null)
        {
            AppInfo appInfo;

            // A Sid that is of both service and store type gets the service variant, since that
            // test comes first.
            if (appId.Sid?.IsServiceSid ?? false)
            {
                appInfo = new SvcAppInfo(appId);
            }
            else if (appId.Sid?.IsStoreAppSid ?? false)
            {
                appInfo = new StoreAppInfo(appId);
            }            
            else
            {
                appInfo = new AppInfo(appId);
            }
            
            appInfo.UpdateInfo(ctx);
            return appInfo;
        }
                

        internal bool IsDead
        {
            get
            {
                try
                {
                    // Any file-system error counts as alive.
                    return GetIsDead(AppId);
                }
                catch
                {
                    return false;
                }
            }
        }

        internal static bool GetIsDead(AppId appId)
        {
            if (appId.IsAppEmpty)
            {
                // An id without a path is always dead.
                return true;
            }

            // The pseudo-path "system" has no file, so it is exempted before the existence check.
            if(String.Equals(appId.Path, "system", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            if (!File.Exists(appId.Path))
            {
                return true;
            }

            // An id with a Sid counts as alive only when its path contains one of these fragments.
            // Example: c:\windows\system32\svchost.exe with a Sid is alive, and c:\tools\app.exe
            // with a Sid is dead.
            if (!appId.IsSidEmpty && 
                 !PathHelper.ContainsAny(appId.Path, new string[]
                 {
                     "\\windowsapps\\",
                     "\\systemapps\\",
                     "\\system32\\backgroundtaskhost.exe",
                     "\\system32\\backgroundtransferhost.exe",
                     "\\system32\\svchost.exe",
                 }))
            {
                return true;
            }

            return false;
        }
    }

    public class AppInfoCtx
    {
        ServiceController[] _services;
        /// <summary>
        /// Fetched on first use and reused for the life of the context.
        /// </summary>
        public ServiceController[] Services => _services = _services ?? ServiceController.GetServices();
        
        public StorePackageManifest Manifest { get; set; }

        public AppId AppId { get; set; }
    }
}
