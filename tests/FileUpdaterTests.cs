/*
 * Drives the file updater end to end against a local HTTP server: each test serves fixed byte
 * arrays under a URL base, points the updater at a temporary local folder, and checks versions,
 * download, extraction and error state. FileServer answers requests from a path-keyed table,
 * FreeBase picks the port, and VersionXml and Zip build the served version file and package. The
 * updater is called in order: LoadVersions, then DownloadFileAsync with its AsyncTask awaited,
 * then UpdateLocalFilesAsync, whose end the test learns of only through the OnUpdateCompleted
 * event.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using DalbeNor.Helpers;
using DorviRix;
using Xunit;

namespace Tests
{
    public class FileUpdaterTests
    {
        /// <summary>Serves fixed files over HTTP on 127.0.0.1; anything else gets 404.</summary>
        sealed class FileServer : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// Keys are absolute URL paths that include the base path, such as
            /// /ip2loc/Ip2LocVersion.xml; the serving loop reads the same dictionary the caller
            /// passed in.
            /// </summary>
            readonly Dictionary<string, byte[]> files;

            public FileServer(string remoteBase, Dictionary<string, byte[]> files)
            {
                this.files = files;
                // HttpListener prefixes must end with a slash, and the base carries none of its
                // own.
                listener.Prefixes.Add(remoteBase + "/");
                listener.Start();
                // The loop runs unawaited; requests that arrive before its first GetContextAsync
                // wait in the listener's queue, since Start has already run.
                Task.Run(Serve);
            }

            async Task Serve()
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    // Dispose closes the listener, which makes the pending GetContextAsync fail;
                    // the catch turns that into the end of the loop.
                    try { ctx = await listener.GetContextAsync(); } catch { return; }
                    if (files.TryGetValue(ctx.Request.Url.AbsolutePath, out var body))
                    {
                        // Setting the length before writing lets the response go out with a fixed
                        // length instead of chunked.
                        ctx.Response.ContentLength64 = body.Length;
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    else
                    {
                        ctx.Response.StatusCode = 404;
                    }
                    // Close sends the response and frees the connection, on both the body path and
                    // the 404 path.
                    ctx.Response.Close();
                }
            }

            public void Dispose() => listener.Close();
        }

        static string FreeBase()
        {
            // Port 0 lets the system pick a free port, which is read back and released so
            // HttpListener can bind it.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // The /ip2loc path segment is why every served key begins with /ip2loc/.
            return "http://127.0.0.1:" + port + "/ip2loc";
        }

        static byte[] VersionXml(string version, string package) => Encoding.UTF8.GetBytes(
            "<?xml version=\"1.0\"?><Ip2LocVersion><Version>" + version + "</Version><PackageFileName>"
            + package + "</PackageFileName></Ip2LocVersion>");

        static byte[] Zip(Dictionary<string, string> entries)
        {
            var ms = new MemoryStream();
            // leaveOpen keeps the MemoryStream usable after the archive is disposed; disposing the
            // archive writes the zip directory, so ToArray has to come after the using block.
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                foreach (var e in entries)
                {
                    // Disposing the writer closes the entry stream before the next entry is
                    // created, because a zip being created allows only one open entry at a time.
                    using (var w = new StreamWriter(zip.CreateEntry(e.Key).Open()))
                    {
                        w.Write(e.Value);
                    }
                }
            }
            return ms.ToArray();
        }

        static string NewFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "fu-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public async Task UpdatesLocalFolderFromServedPackage()
        {
            var local = NewFolder();
            // The local version file holds the older version, and its package name is never
            // served.
            File.WriteAllBytes(Path.Combine(local, "Ip2LocVersion.xml"), VersionXml("1.0.0.0", "old.zip"));
            var package = "ip2loc-" + Guid.NewGuid().ToString("N") + ".zip";
            var remote = FreeBase();
            var files = new Dictionary<string, byte[]>
            {
                ["/ip2loc/Ip2LocVersion.xml"] = VersionXml("2.1.0.0", package),
                ["/ip2loc/" + package] = Zip(new Dictionary<string, string>
                {
                    ["Ip2LocVersion.xml"] = "new version",
                    ["data/cities.csv"] = "1,Town",
                }),
            };
            using (new FileServer(remote, files))
            {
                var updater = new FileUpdater(local, remote);
                Assert.True(updater.LoadVersions());
                Assert.Equal(new Version(1, 0, 0, 0), updater.Versions.Local.Version.Version);
                Assert.Equal(new Version(2, 1, 0, 0), updater.Versions.Remote.Version.Version);
                Assert.True(updater.IsNewVersionAvailable);

                var progress = 0;
                var downloaded = false;
                // TrySetResult is used so that a repeated completion event cannot throw inside the
                // updater's handler.
                var updated = new TaskCompletionSource<bool>();
                updater.OnDownloadProgress += (s, e) => progress++;
                updater.OnDownloadCompleted += (s, e) => downloaded = true;
                updater.OnUpdateCompleted += (s, e) => updated.TrySetResult(true);
                // True means the download has started; its end is awaited through AsyncTask.
                Assert.True(updater.DownloadFileAsync());
                await updater.AsyncTask;
                // Progress events are posted to the thread pool and may still be on their way.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => progress > 0, 5000));
                Assert.True(downloaded);
                Assert.True(updater.FileDownloaded);

                Assert.True(updater.UpdateLocalFilesAsync());
                // WhenAny with a ten-second delay bounds the wait, and Assert.Same fails if the
                // delay finished first.
                Assert.Same(updated.Task, await Task.WhenAny(updated.Task, Task.Delay(10000)));
                Assert.True(updater.FilesUpdated);
                // The package's own version file overwrites the local one, so its plain text is
                // what is read back; data/cities.csv is expected in a data subfolder.
                Assert.Equal("new version", File.ReadAllText(Path.Combine(local, "Ip2LocVersion.xml")));
                Assert.Equal("1,Town", File.ReadAllText(Path.Combine(local, "data", "cities.csv")));
                // The downloaded package stays at TempPathFile, so the test removes it itself.
                File.Delete(updater.TempPathFile);
            }
            Directory.Delete(local, true);
        }

        [Fact]
        public void LoadsVersionsFromConfiguredRemoteBase()
        {
            // Read from the test assembly's config file, and the server is bound to whatever base
            // it names.
            var remote = ConfigurationManager.AppSettings["Ip2LocRemoteBase"];
            var files = new Dictionary<string, byte[]> { ["/ip2loc/Ip2LocVersion.xml"] = VersionXml("3.0", "p.zip") };
            using (new FileServer(remote, files))
            {
                var versions = FileUpdater.LoadVersionsFromDefaultLocations();
                // Version(3, 0) and not (3, 0, 0, 0): a two-part version leaves build and revision
                // undefined, and Version equality compares those parts too.
                Assert.Equal(new Version(3, 0), versions.Remote.Version.Version);
                Assert.Equal("p.zip", versions.Remote.PackageFileName);
                // The test expects Remote to be filled while Local stays null.
                Assert.Null(versions.Local);
            }
        }

        [Fact]
        public void MissingRemoteVersionFailsLoad()
        {
            var remote = FreeBase();
            using (new FileServer(remote, new Dictionary<string, byte[]>()))
            {
                var local = NewFolder();
                var updater = new FileUpdater(local, remote);
                // With an empty file table the server answers 404 for the version file.
                Assert.False(updater.LoadVersions());
                Assert.NotNull(updater.LastError);
                Assert.False(updater.IsLoaded);
                // IsNewVersionAvailable is nullable and stays null while the versions are not
                // loaded.
                Assert.Null(updater.IsNewVersionAvailable);
                Directory.Delete(local, true);
            }
        }

        [Fact]
        public void NewVersionOnlyWhenLocalMissingOrOlder()
        {
            // Init sets the versions directly, so the paths are never used and no server is
            // needed.
            var updater = new FileUpdater(".", ".");
            Ip2LocVersion V(string v) => new Ip2LocVersion { Version = new Version(v) };
            updater.Init(new Ip2LocVersions { Local = V("2.1"), Remote = V("2.1") });
            // Equal versions give false, and a missing local version counts as older.
            Assert.False(updater.IsNewVersionAvailable);
            updater.Init(new Ip2LocVersions { Local = null, Remote = V("2.1") });
            Assert.True(updater.IsNewVersionAvailable);
        }
    }
}
