using System;
using System.Runtime.Serialization;
using NetLimiter.Service.AppList;

namespace NetLimiter.Service
{
    /// <summary>
    /// App info of a store-app SID: the package's identity and logo beside the file's info.
    /// </summary>
    [DataContract]
    [Serializable]
    public class StoreAppInfo : AppInfo
    {
        [DataMember]
        public string PackageId { get; set; }

        [DataMember]
        public string PackageFolder { get; set; }

        [DataMember]
        public string PackageDisplayName { get; set; }

        [DataMember]
        public string IconPath { get; set; }

        public StoreAppInfo(AppId appId) : base(appId)
        {
        }

        public override void UpdateInfo(AppInfoCtx ctx = null)
        {
            base.UpdateInfo(ctx);

            // A package or manifest that cannot be found leaves the package fields unset.
            try
            {
                var manifest = ctx?.Manifest ?? new StorePackageManifest(AppId);

                PackageId = manifest.PackageId;
                PackageFolder = manifest.Folder;
                PackageDisplayName = FixAppString(manifest.DisplayName);
                IconPath = new LiteManifestReader(manifest.Folder).GetAppIcon44(AppId.Path);
            }
            catch
            { }
        }
    }
}
