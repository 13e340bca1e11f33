/*
 * Locates and reads Windows Store app packages. StorePackageManifest first looks for the package
 * folder next to the app's executable; failing that, it matches the package SID in the registry
 * through StoreAppHelper. It loads AppxManifest.xml from that folder, copies identity attributes
 * from the Identity element, and takes the publisher ID from the path's last underscore segment.
 * Other manifest values are read lazily and cached. StoreAppHelper walks the AppModel package
 * repository keys of every per-user *_classes hive under HKEY_USERS and builds AppListStoreItem
 * entries from their values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using System.ServiceProcess;
using System.Xml.Linq;
using Microsoft.Win32;

namespace NetLimiter.Service.AppList
{
    public class StorePackageManifest
    {
        public const string ManifestFileName = "AppxManifest.xml";

        public string AppName { get; protected set; }

        public string Xml { get; protected set; }

        public string StoreLogo { get; protected set; }

        public string Folder { get; protected set; }

        public string Name { get; protected set; }

        public string Version { get; protected set; }

        public string ProcessorArchitecture { get; protected set; }

        public string ResourceId { get; protected set; }

        public string PublisherId { get; protected set; }

        public string PackageId => Name + '_' + Version + '_' + ProcessorArchitecture + '_' + ResourceId + '_' + PublisherId;

        /// <summary>
        /// Root element of the loaded manifest. The lazy properties below query it, so they depend
        /// on a successful Load.
        /// </summary>
        private XElement _doc;

        public StorePackageManifest(AppId appId)
        {
            Load(appId);
        }

        public StorePackageManifest(string folder)
        {
            Load(folder);
        }

        /// <summary>
        /// A null AppId or null Sid throws ArgumentNullException. Otherwise the folder is resolved
        /// by GetPackgeFolder and passed on to Load(string).
        /// </summary>
        public void Load(AppId appId)
        {
            if (appId?.Sid == null)
                throw new ArgumentNullException($"Can't load store app manifest: the SID is null");

            var pkgFolder = GetPackgeFolder(appId);

            if (pkgFolder == null)
                throw new ArgumentException("Failed to get package folder: $" + appId.Sid);

            Load(pkgFolder);
        }

        public void Load(string folder)
        {
            if (folder == null)
                throw new ArgumentNullException("Can't load package manifest. The folder is null.");

            // Trims one trailing separator so the last-underscore search below ends at the
            // folder's own name. An empty string throws IndexOutOfRangeException here.
            if (folder[folder.Length - 1] == Path.DirectorySeparatorChar)
                folder = folder.Substring(0, folder.Length - 1);

            Folder = folder;

            var manifestPath = Path.Combine(Folder, ManifestFileName);

            if (!File.Exists(manifestPath))
                throw new ManifestNotFoundException(Folder);

            // The manifest is parsed before the path check, so identity properties are already set
            // even if that check throws.
            LoadManifest(manifestPath);

            var i = Folder.LastIndexOf('_');

            // An underscore at the very start or very end of the path leaves no publisher ID, so
            // the path is rejected.
            if (i <= 0 || i == Folder.Length - 1)
                throw new Exception("Bad store app path: " + folder);

            PublisherId = Folder.Substring(i + 1);
        }

        /// <summary>
        /// Prefers the executable's own directory when it contains a manifest; otherwise it falls
        /// back to the registry lookup by SID.
        /// </summary>
        public static string GetPackgeFolder(AppId appId)
        {
            if (appId == null)
                return null;

            if (!appId.IsAppEmpty)
            {
                // Exceptions from path handling, such as a null directory name, are swallowed so
                // the registry lookup still runs.
                try
                {
                    var folder = Path.GetDirectoryName(appId.Path);
                    if (File.Exists(Path.Combine(folder, ManifestFileName)))
                        return folder;
                }
                catch { }
            }

            // Without a SID there is nothing to match in the registry, so a lookup failure here
            // throws instead of returning null.
            if (appId.IsSidEmpty)
                throw new PackageNotFoundException();

            var storeApp = StoreAppHelper.GetStoreApp(appId.Sid);

            if (storeApp == null)
                throw new PackageNotFoundException(appId.Sid);

            return storeApp.Folder;
        }
        
        public void LoadManifest(string manifestPath)
        {
            _doc = XElement.Load(manifestPath);
            InitIdentity();
        }

        private string _publisher;

        /// <summary>
        /// Takes the first element with this local name anywhere in the manifest, ignoring XML
        /// namespaces, and caches it. A missing element leaves the cache null, so it is searched
        /// again on every read. Logo, DisplayName and Description follow the same pattern.
        /// </summary>
        public string Publisher => _publisher ?? (_publisher = _doc.Descendants()
                                        .Where(x => x.Name.LocalName == "PublisherDisplayName").FirstOrDefault()?.Value);

        private string _displayName;

        public string DisplayName => _displayName ?? (_displayName = _doc.Descendants()
                                        .Where(x => x.Name.LocalName == "DisplayName").FirstOrDefault()?.Value);

        private string _description;

        public string Description => _description ?? (_description = _doc.Descendants()
                                        .Where(x => x.Name.LocalName == "Description").FirstOrDefault()?.Value);

        private string _logo;

        public string Logo => _logo ?? (_logo = _doc.Descendants()
                                        .Where(x => x.Name.LocalName == "Logo").FirstOrDefault()?.Value);

        private void InitIdentity()
        {
            // Without an Identity element the four identity properties stay null, and PackageId is
            // then only underscores followed by the publisher ID.
            var identity = _doc.Descendants().Where(x => x.Name.LocalName == "Identity").FirstOrDefault();

            if (identity == null)
                return;

            Name = (string)identity.Attribute("Name");
            Version = (string)identity.Attribute("Version");
            ProcessorArchitecture = (string)identity.Attribute("ProcessorArchitecture");
            ResourceId = (string)identity.Attribute("ResourceId");
        }

        private string _appIcon44;

        /// <summary>
        /// Uses the Application element whose Executable attribute matches AppName
        /// case-insensitively, or the first Application element when AppName is empty. It then
        /// caches the Square44x44Logo attribute of that element's VisualElements child.
        /// </summary>
        public string AppIcon44
        {
            get
            {
                if (_appIcon44 == null)
                {
                    var q = _doc.Descendants().Where(x => x.Name.LocalName == "Application");

                    if (!string.IsNullOrEmpty(AppName))
                        q = q.Where(x => IsAttrEqual(x.Attribute("Executable"), AppName));

                    var appElement = q.FirstOrDefault();

                    if (appElement != null)
                    {
                        var veElement = appElement.Descendants().FirstOrDefault(x => x.Name.LocalName == "VisualElements");
                        // A null value leaves the cache empty, so the lookup is repeated on the
                        // next read.
                        _appIcon44 = (string)veElement.Attribute("Square44x44Logo");
                    }
                }

                return _appIcon44;
            }
        }

        private string _firstAppIcon44;

        /// <summary>
        /// Works like AppIcon44 but always takes the first Application element, whatever AppName
        /// holds.
        /// </summary>
        public string FirstAppIcon44
        {
            get
            {
                if (_firstAppIcon44 == null)
                {
                    var appElement = _doc.Descendants().FirstOrDefault(x => x.Name.LocalName == "Application");

                    if (appElement != null)
                    {
                        var veElement = appElement.Descendants().FirstOrDefault(x => x.Name.LocalName == "VisualElements");
                        _firstAppIcon44 = (string)veElement.Attribute("Square44x44Logo");
                    }
                }

                return _firstAppIcon44;
            }
        }

        /// <summary>
        /// A missing attribute counts as no match.
        /// </summary>
        private bool IsAttrEqual(XAttribute attr, string value) =>
            attr != null && string.Equals((string)attr, value, StringComparison.InvariantCultureIgnoreCase);
    }

    public class StoreAppHelper
    {
        public const string StoreAppsRegKeyName = @"Local Settings\Software\Microsoft\Windows\CurrentVersion\AppContainer\Mappings";

        public const string RepositoryPackagesKeyName = @"Local Settings\Software\Microsoft\Windows\CurrentVersion\AppModel\Repository\Packages";

        /// <summary>
        /// Returns the prefix before the eleventh hyphen, or the whole SID when it has fewer. For
        /// example, S-1-15-2-a-b-c-d-e-f-g-h-i has twelve hyphens and gives S-1-15-2-a-b-c-d-e-f-g.
        /// </summary>
        private static string GetParentSid(string sid)
        {
            int delimCount = 0;

            for (int i = 0; i < sid.Length; i++)
            {
                if (sid[i] == '-')
                {
                    if (++delimCount == 11)
                        return sid.Substring(0, i);
                }
            }

            return sid;
        }

        /// <summary>
        /// Calls the handler with each package subkey and its name, under the repository Packages
        /// key of every HKEY_USERS hive ending in _classes. Errors are swallowed per package, per
        /// hive and overall, so a hive with no such key, where rk is null, is skipped silently.
        /// </summary>
        public static void ForEachPackageRegKey(Func<RegistryKey, string, bool> handler)
        {
            try
            {
                using (var rkUsers = RegistryKey.OpenBaseKey(RegistryHive.Users, RegistryView.Default))
                {
                    if (rkUsers == null)
                        return;

                    var usrClsSubkeys = rkUsers.GetSubKeyNames().Where(x => x.EndsWith("_classes", StringComparison.InvariantCultureIgnoreCase));

                    foreach (var usrCls in usrClsSubkeys)
                    {
                        try
                        {
                            using (var rk = rkUsers.OpenSubKey(usrCls + "\\" + RepositoryPackagesKeyName))
                            {
                                foreach (var rkpName in rk.GetSubKeyNames())
                                {
                                    using (var rkp = rk.OpenSubKey(rkpName))
                                    {
                                        try
                                        {
                                            // Returning false leaves the whole method, not just
                                            // the current hive. Each key is disposed once the
                                            // handler returns, so a handler must copy out what it
                                            // needs.
                                            if (!handler(rkp, rkpName))
                                                return;
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }
                        catch
                        { }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Adds an item for every readable package key. A key that makes InitPkgDetails throw adds
        /// nothing, because Add runs after it and the exception is caught by the walker.
        /// </summary>
        public static List<AppListStoreItem> GetStoreApps()
        {
            var items = new List<AppListStoreItem>();

            ForEachPackageRegKey((rk, rkName) => {
                var item = new AppListStoreItem();
                InitPkgDetails(rk, item);
                items.Add(item);
                return true;
            });

            return items;
        }

        /// <summary>
        /// Compares each key's PackageSid bytes with sid using Sid's == operator and stops the walk
        /// at the first match. Returns null when no key matches.
        /// </summary>
        public static AppListStoreItem GetStoreApp(Sid sid)
        {
            AppListStoreItem item = null;

            ForEachPackageRegKey((rk, rkName) => {
                var pkgSidBytes = rk.GetValue("PackageSid") as byte[];

                if (pkgSidBytes != null && Sid.FromBytes(pkgSidBytes) == sid)
                {
                    item = new AppListStoreItem();
                    InitPkgDetails(rk, item);
                    return false;
                }

                return true;
            });

            return item;
        }

        /// <summary>
        /// PackageID is required, and a missing or empty value throws. The other values are copied
        /// as found, and non-string values become null.
        /// </summary>
        internal static void InitPkgDetails(RegistryKey rkPkg, AppListStoreItem item)
        {
            item.PackageId = rkPkg.GetValue("PackageID") as string;

            if (string.IsNullOrEmpty(item.PackageId))
                throw new Exception("Failed to init store package item");

            var pkgSidBytes = rkPkg.GetValue("PackageSid") as byte[];
            item.Sid = Sid.FromBytes(pkgSidBytes);

            item.DisplayName = rkPkg.GetValue("DisplayName") as string;
            item.Name = GetPackageNameFromId(item.PackageId);
            item.Folder = rkPkg.GetValue("PackageRootFolder") as string;
        }

        public static string GetPackageNameFromId(string packageId)
        {
            if (packageId == null)
                return null;

            var ss = packageId.Split('_');
            var name = ss[0];

            if (ss.Length > 1)
                name += '_' + ss[ss.Length - 1];

            return name;
        }
    }
}
