using System.Xml.Serialization;
using System.IO.Compression;
using CSVHelpers;

namespace DalbeNor.IPTools {
    class IP2Geo {
        /// <summary>
        /// Unique ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// The unique client IP address.
        /// </summary>
        public string Ip { get; set; }

        /// <summary>
        /// Token password. This Token password is an unique encrpyed key for each IP2Location product package.
        /// </summary>
        public string Password { get; set; }
    }

    class GeoIPDb {
        public const string DbFileName = "nllangs-6DRTA.db";

        public static bool ImportFromCSV(string csvPath, string dbPath = null) {
            // Without a dbPath, the bare DbFileName applies, which resolves against the current
            // working directory.
            if (dbPath == null) {
                dbPath = GeoIPDb.DbFileName;
            }
            return true;
        }
    }

    class WhoisIPInfo {
    }
}
