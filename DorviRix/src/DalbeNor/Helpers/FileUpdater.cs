/*
 * Keeps local data files in step with a remote package. It downloads the remote version XML, reads
 * it beside the local one to decide whether an update exists, downloads the zip named by the
 * remote version into the temp folder and extracts it over the local folder. The steps must run in
 * order: Versions (from LoadVersions or Init) yields PackageName and so every package path, the
 * download completion handler sets FileDownloaded, and UpdateLocalFilesAsync refuses to run until
 * that flag is set. Instance methods catch failures into LastError and return false, while events
 * report download progress, download completion and update completion.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.ComponentModel;
using System.IO.Compression;
using System.IO;
using System.Xml.Serialization;
using CoreLib;

namespace DalbeNor.Helpers {
    /// <summary>
    /// Progress snapshot passed to OnDownloadProgress, copied from the web client's byte counts;
    /// TotalSize is -1 when the server sends no length.
    /// </summary>
    public class FileUpdaterProgressDownload : EventArgs {
        public long TotalSize;
        public long DownloadedSize;
    }
    public class FileUpdater {
        /// <summary>
        /// The constructor replaces both path defaults; verName is the fixed version file name used
        /// for the local, remote and temp version paths.
        /// </summary>
        readonly string localPath = ".";
        readonly string remotePath = ".";
        readonly string verName = "Ip2LocVersion.xml";
        private Task asyncTask;
        private Exception lastError;
        public DorviRix.Ip2LocVersions Versions;
        /// <summary>
        /// Set only by UpdateLocalFiles: true after a whole extraction succeeds, false after any
        /// failure.
        /// </summary>
        bool filesUpdated = false;

        // Download events 
        public event EventHandler<FileUpdaterProgressDownload> OnDownloadProgress;
        public event EventHandler OnDownloadCompleted;
        public event EventHandler OnUpdateCompleted;

        public  FileUpdater(string lPath, string rPath) {
            localPath = lPath;
            remotePath = rPath;
        }

        public void Init(DorviRix.Ip2LocVersions vers){
            Versions = vers;
        }

        private static bool IsIp2LocInstalled() {
            return true;
        }

        public static DorviRix.Ip2LocVersions LoadVersionsFromDefaultLocations() {
            return  LoadVersions(DorviRix.Ip2Location.GetDefaultLocalVersionPath(), DorviRix.Ip2Location.GetDefaultRemoteVersionPath());
        }

        /// <summary>
        /// Returns null rather than throwing when the file is absent, and IsNewVersionAvailable
        /// reads that as "no local version"; a present but malformed file still throws from the
        /// serializer.
        /// </summary>
        public static DorviRix.Ip2LocVersion LoadVersionFromDisk(string lPath) {
            XmlSerializer xsLocal = new XmlSerializer(typeof(DorviRix.Ip2LocVersion));
            DorviRix.Ip2LocVersion loc;
            if (File.Exists(lPath)) {
                using (StreamReader reader = new StreamReader(lPath)) {
                    loc = (DorviRix.Ip2LocVersion)xsLocal.Deserialize(reader);
                }
            }
            else {
                return null;
            }
            return loc;
        }

        public static DorviRix.Ip2LocVersions LoadVersions(string lPath, string rPath) {
            // The remote version XML is saved to a fixed temp file name and then parsed with the
            // same disk reader as the local file, so each call overwrites that file. Download or
            // parse errors propagate to the caller.
            var tempFile = System.IO.Path.GetTempPath() + "\\tmpfile.xml";
            using (System.Net.WebClient wc = new WebClientEx()) {
                DorviRix.Ip2LocVersion rem = null;
                DorviRix.Ip2LocVersion loc = null;
                wc.DownloadFile(rPath, tempFile);
                rem = LoadVersionFromDisk(tempFile);
                loc = LoadVersionFromDisk(lPath);
                return new DorviRix.Ip2LocVersions { Local = loc, Remote = rem };
            }
        }


        /// <summary>
        /// Wraps the static loader with this instance's paths and turns any exception into
        /// LastError and a false return, leaving Versions unchanged on failure.
        /// </summary>
        public bool LoadVersions() {
            using (System.Net.WebClient wc = new System.Net.WebClient()) {
                try {
                    this.Versions = LoadVersions(LocalPathVersion, RemotePathVersion);
                }
                catch (WebException ex) {
                    lastError = new Exception("WebException in LoadVersions.DownloadFile", ex);
                    return false;
                }
                catch (Exception ex) {
                    lastError = new Exception("Error in LoadVersions", ex);
                    return false;
                }

            }
            return true;
        }

        public bool IsLoaded {
            get {
                return (Versions != null);
            }
        }

        public bool IsError {
            get {
                return lastError != null;
            }
        }

        /// <summary>
        /// Null means versions were never loaded. A missing local version file counts as an update;
        /// otherwise the local version must compare strictly lower than the remote, so equal
        /// versions give false.
        /// </summary>
        public bool? IsNewVersionAvailable {
            get {
                if (Versions == null) {
                    return null;
                }
                return (Versions.Local == null || Versions.Local.Version.Version.CompareTo(Versions.Remote.Version) < 0);
            }
        }

        /// <summary>
        /// Set by the download completion handler, and required both by UpdateLocalFilesAsync and
        /// by the finalizer's cleanup.
        /// </summary>
        public bool FileDownloaded { get; private set; }

        public bool FilesUpdated { get => filesUpdated;  }

        /// <summary>
        /// Falls back to a placeholder before versions are loaded, so the paths below can always be
        /// built even though they name no real package yet.
        /// </summary>
        public string PackageName => Versions != null && Versions.Remote != null ? Versions.Remote.PackageFileName : "NotDefinedFileName";
        public string RemotePathFile => remotePath + "/" + PackageName;

        public string RemotePathVersion => remotePath + "/" + verName;

        /// <summary>
        /// Temp download target; the download writes here, UpdateLocalFiles extracts from here and
        /// the finalizer deletes it, so all three depend on this one name.
        /// </summary>
        public string TempPathFile => Path.GetTempPath() + "\\" + PackageName;

        public string TempPathVersion => Path.GetTempPath() + "\\" + verName;


        public string LocalPathVersion => localPath + "\\" + verName;

        public Task AsyncTask => asyncTask;

        public Exception LastError => lastError;

        /// <summary>
        /// Starts the download and returns at once; true only means the task was created. The
        /// outcome arrives later through Wc_DownloadFileCompleted, which sets FileDownloaded and
        /// raises OnDownloadCompleted.
        /// </summary>
        public bool DownloadFileAsync() {
            using (System.Net.WebClient wc = new WebClientEx()) {
                wc.DownloadProgressChanged += Wc_DownloadProgressChanged;
                wc.DownloadFileCompleted += Wc_DownloadFileCompleted;
                try {
                    this.asyncTask = wc.DownloadFileTaskAsync(RemotePathFile, TempPathFile);
                    return asyncTask != null;
                }
                catch (WebException ex) {
                    lastError = new Exception("WebException in DownloadFileAsync.DownloadFileTaskAsync.", ex);
                    FileDownloaded = false;
                }
                catch (Exception ex) {
                    lastError = new Exception("Error in DownloadFileAsync.DownloadFileTaskAsync.", ex);
                    FileDownloaded = false;
                }

            }
            return false;
        }

        /// <summary>
        /// Records the result in FileDownloaded and keeps any error in LastError before forwarding
        /// the web client's own event arguments to OnDownloadCompleted subscribers.
        /// </summary>
        private void Wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e) {
            if (e.Error != null) {
                lastError = new Exception("Error in DownloadDataFileAsync/DownloadFileTaskAsync.", e.Error);
                FileDownloaded = false;
            }
            else {
                FileDownloaded = true;
            }
            if (OnDownloadCompleted != null) {
                OnDownloadCompleted(this, e);
            }
        }

        private void Wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {
            if (OnDownloadProgress != null) {
                OnDownloadProgress(this, new FileUpdaterProgressDownload() {
                    TotalSize = e.TotalBytesToReceive,
                    DownloadedSize = e.BytesReceived
                });
            }
        }

        /// <summary>
        /// Extracts every file entry under extractPath, creating folders as needed, and returns
        /// true; errors are thrown rather than returned.
        /// </summary>
        public static bool ExtractZip(string extractPath, string zipFile, bool OverWrite = true) {
            // The trailing separator keeps the prefix test below exact: without it a target of
            // "data" would also accept paths under "data2".
            if (!extractPath.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                extractPath += Path.DirectorySeparatorChar;
            }


            if (!Directory.Exists(extractPath)) {
                Directory.CreateDirectory(extractPath);
            }
            using (ZipArchive archive = ZipFile.OpenRead(zipFile)) {
                foreach (ZipArchiveEntry entry in archive.Entries) {
                    // Entries with an empty Name are directory entries; their folders get created
                    // when the files inside them are extracted.
                    if (string.IsNullOrEmpty(entry.Name)) {
                        continue;
                    }
                    var fullpath = Path.GetFullPath(Path.Combine(extractPath, entry.FullName));
                    // Entries whose resolved path lands outside extractPath, such as names
                    // containing "..", are skipped silently. The test compares against a resolved
                    // path, so extractPath must already be a full path, which UpdateLocalFiles
                    // ensures.
                    if (fullpath.StartsWith(extractPath, StringComparison.Ordinal)) {
                        Directory.CreateDirectory(Path.GetDirectoryName(fullpath));
                        entry.ExtractToFile(fullpath, OverWrite);
                    }
                }
            }
            return true;
        }

        public bool UpdateLocalFiles(bool OverWrite = true) {
            // Resolving here matters because ExtractZip compares its entries' full paths against
            // this prefix.
            var lp = Path.GetFullPath(localPath);
            try {
                ExtractZip(lp, TempPathFile, OverWrite);
                filesUpdated = true;
            }
            catch (IOException ex) {
                lastError = new Exception("IOException in UpdateLocalFiles.", ex);
                filesUpdated = false;
            }
            catch (Exception ex) {
                lastError = new Exception("Error in UpdateLocalFiles.", ex);
                filesUpdated = false;
            }
            return filesUpdated;
        }


        /// <summary>
        /// Refuses to start unless the download completed without error. The extraction runs on a
        /// new task stored in AsyncTask, and OnUpdateCompleted fires on that task whether or not
        /// extraction succeeded, so handlers should check FilesUpdated or LastError.
        /// </summary>
        public bool UpdateLocalFilesAsync() {
            if (!FileDownloaded) {
                lastError = new Exception("UpdateLocalFiles: Data file was not sucessfully downloaded.");
                return false;
            }
            this.asyncTask = new Task(() => {
                UpdateLocalFiles();
                if (OnUpdateCompleted != null) {
                    OnUpdateCompleted(this, null);
                }
            });
            asyncTask.Start();
            return true;
        }
        /// <summary>
        /// Removes the downloaded package from the temp folder when the updater is collected,
        /// ignoring any deletion error.
        /// </summary>
        ~FileUpdater() {
            try {
                if (FileDownloaded) {
                    File.Delete(TempPathFile);
                }
            }
            catch { }
        }
    }
}
