using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using NetLimiter.Service;
using NetLimiter.Service.AppList;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test and disposes it, so every test gets its own folder and
/// registry keys. Writing these keys needs administrator rights.
/// </summary>
public class AppInfoTests : IDisposable
{
    const string Manifest = @"<Package xmlns=""http://schemas.microsoft.com/appx/manifest/foundation/windows10"">
  <Identity Name=""Test.App"" Version=""1.2.3.0"" ProcessorArchitecture=""x64"" ResourceId="""" />
  <Properties><DisplayName>Test App</DisplayName></Properties>
  <Applications>
    <Application Executable=""First.exe""><VisualElements Square44x44Logo=""Assets\First44.png"" /></Application>
    <Application Executable=""Second.exe""><VisualElements Square44x44Logo=""Assets\Second44.png"" /></Application>
  </Applications>
</Package>";

    /// <summary>
    /// A random last part keeps the SID clear of any installed package. It is static, so all tests
    /// in the class share it.
    /// </summary>
    static readonly Sid StoreSid = Sid.FromString("S-1-15-2-111-222-333-444-555-666-" + new Random().Next());

    readonly string _dir = Path.Combine(Path.GetTempPath(), "appinfo-" + Guid.NewGuid().ToString("N"));
    readonly RegistryKey _users = RegistryKey.OpenBaseKey(RegistryHive.Users, RegistryView.Default);
    /// <summary>
    /// A made-up user classes key under HKEY_USERS, so no real user's packages are touched.
    /// </summary>
    readonly string _usrCls = "S-1-5-21-" + Guid.NewGuid().ToString("N") + "_Classes";
    readonly System.Collections.Generic.List<string> _machineKeys = new System.Collections.Generic.List<string>();

    public void Dispose()
    {
        // false lets cleanup pass when a test never created the key.
        _users.DeleteSubKeyTree(_usrCls, false);
        foreach (var key in _machineKeys)
            Registry.LocalMachine.DeleteSubKeyTree(key, false);
        if (Directory.Exists(_dir))
            Directory.Delete(_dir, true);
    }

    /// <summary>
    /// Creates a machine key and marks for deletion its highest part that was missing.
    /// </summary>
    void AddMachineKey(string path)
    {
        // Only the highest missing part is recorded, so deleting its tree removes what the test
        // made and nothing that existed. If the whole path exists, nothing is recorded.
        var parts = path.Split('\\');
        for (int i = 1; i <= parts.Length; i++)
        {
            var sub = string.Join("\\", parts.Take(i));
            using (var key = Registry.LocalMachine.OpenSubKey(sub))
            {
                if (key == null)
                {
                    _machineKeys.Add(sub);
                    break;
                }
            }
        }
        Registry.LocalMachine.CreateSubKey(path).Dispose();
    }

    string AddPackage(string keyName, string packageId)
    {
        // Every call reuses the same package folder and a manifest with two applications.
        var folder = Path.Combine(_dir, "Test.App_1.2.3.0_x64__pub123");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "AppxManifest.xml"), Manifest);

        using (var key = _users.CreateSubKey(_usrCls + "\\" + StoreAppHelper.RepositoryPackagesKeyName + "\\" + keyName))
        {
            // A null packageId leaves out PackageID, making a broken entry.
            if (packageId != null)
                key.SetValue("PackageID", packageId);
            key.SetValue("PackageSid", StoreSid.Bytes);
            key.SetValue("DisplayName", "Test App");
            key.SetValue("PackageRootFolder", folder);
        }
        return folder;
    }

    [Fact]
    public void FromServiceNameGivesTheServiceSid()
    {
        var sid = Sid.FromServiceName("TrustedInstaller");

        // Service SIDs are derived from the service name alone, so this value is the same on every
        // machine.
        Assert.Equal("S-1-5-80-956008885-3418522649-1831038044-1853292631-2271478464", sid.ToString());
        Assert.True(Sid.FromBytes(sid.Bytes) == sid);
        // The "S" prefix is matched without regard to case.
        Assert.True(Sid.FromString("s-1-5-80-0") == Sid.FromString("S-1-5-80-0"));
    }

    [Fact]
    public void CreateReadsVersionInfoOfAFile()
    {
        var path = typeof(object).Assembly.Location;

        var info = AppInfo.Create(new AppId(path));

        Assert.Equal(typeof(AppInfo), info.GetType());
        Assert.Equal(System.Diagnostics.FileVersionInfo.GetVersionInfo(path).FileVersion, info.FileVersion);
        Assert.NotEmpty(info.ProductName);
        Assert.True(info.SysCreated > DateTime.MinValue);
        Assert.IsType<SvcAppInfo>(AppInfo.Create(new AppId(path, Sid.FromServiceName("TrustedInstaller"))));
    }

    [Fact]
    public void StoreAppsAreListedFoundBySidAndDescribed()
    {
        var folder = AddPackage("Test.App_1.2.3.0_x64__pub123", "Test.App_1.2.3.0_x64__pub123");
        // This entry shares StoreSid but has no PackageID; Single below expects it to be left out
        // of the list.
        AddPackage("Broken", null);

        var listed = AppListCreator.GetStoreApps().Where(x => x.Sid == StoreSid).ToList();
        var found = StoreAppHelper.GetStoreApp(StoreSid);
        var info = (StoreAppInfo)AppInfo.Create(new AppId(null, StoreSid));

        Assert.Equal("Test.App_pub123", Assert.Single(listed).Name);
        Assert.Equal(folder, found.Folder);
        Assert.Null(StoreAppHelper.GetStoreApp(Sid.FromString("S-1-15-2-1")));
        Assert.Equal("Test.App_1.2.3.0_x64__pub123", info.PackageId);
        Assert.Equal("Test App", info.PackageDisplayName);
        // With no executable path, the first application's logo is used.
        Assert.Equal(@"Assets\First44.png", info.IconPath);
        foreach (var app in new[] { "First", "Second" })
            Assert.Equal($@"Assets\{app}44.png", ((StoreAppInfo)AppInfo.Create(new AppId(Path.Combine(folder, app + ".exe"), StoreSid))).IconPath);
    }

    [Fact]
    public void LiteManifestReaderFindsTheLogoOfTheExecutable()
    {
        var reader = new LiteManifestReader(AddPackage("Test.App_1.2.3.0_x64__pub123", "Test.App_1.2.3.0_x64__pub123"));

        // The match is on file name without regard to case, and the folder is ignored. An unknown
        // executable falls back to the first application.
        Assert.Equal(@"Assets\Second44.png", reader.GetAppIcon44(@"C:\Program Files\WindowsApps\Test\second.exe"));
        Assert.Equal(@"Assets\First44.png", reader.GetAppIcon44(@"C:\Other.exe"));
        Assert.Null(new LiteManifestReader(_dir).GetAppIcon44(null));
    }

    [Fact]
    public void GetLocalUsersListsProfiles()
    {
        const string profiles = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList";
        // A random RID belongs to no account, so its name falls back to the SID string.
        var unknown = "S-1-5-21-" + new Random().Next() + "-1001";
        foreach (var name in new[] { unknown, "S-1-5-32-545", "not-a-sid" })
            AddMachineKey(profiles + @"\" + name);

        var users = UserInfo.GetLocalUsers();

        Assert.Equal(@"BUILTIN\Users", users.Single(x => x.Sid == Sid.FromString("S-1-5-32-545")).Name);
        Assert.Equal(unknown, users.Single(x => x.Sid == Sid.FromString(unknown)).Name, ignoreCase: true);
        Assert.DoesNotContain(users, x => x.Name == "not-a-sid");
    }

    [Fact]
    public void GetRemovedAppsReturnsOnlyMissingFiles()
    {
        var missing = new AppId(Path.Combine(_dir, "gone.exe"));
        // "System" is no file path, and the runtime assembly exists; only the missing file is
        // reported, as the same instance.
        var apps = new[] { new AppId("System"), new AppId(typeof(object).Assembly.Location), missing }
            .Select(x => new AppInfo(x)).ToList();

        Assert.Same(missing, Assert.Single(AppListCreator.GetRemovedApps(apps)));
    }
}
