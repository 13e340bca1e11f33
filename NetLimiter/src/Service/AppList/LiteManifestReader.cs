/*
 * Reads a store package manifest as raw text and pulls out the 44x44 logo path for an executable
 * by plain string search, without XML parsing.
 */
using System;
using System.IO;

namespace NetLimiter.Service.AppList
{
    public class LiteManifestReader
    {
        public string Xml { get; protected set; }        

        public LiteManifestReader(string packagePath)
        {
            var xmlPath = Path.Combine(packagePath, StorePackageManifest.ManifestFileName);
            if (!File.Exists(xmlPath))
                return;

            Xml = File.ReadAllText(xmlPath);            
        }

        public string GetAppIcon44(string appPath)
        {
            const string attrTag = "Square44x44Logo=";
            const string execToken = "Executable=";

            if (Xml == null)
                return null;

            var appName = Path.GetFileName(appPath);


            var attrStart = 0;

            if (appPath != null)
            {
                // The logo search starts at this app's Executable attribute. If that attribute is
                // absent, it starts at the beginning, so the first logo in the manifest is used.
                attrStart = Xml.IndexOf(execToken + "\"" + appName + "\"", StringComparison.InvariantCultureIgnoreCase);
                if (attrStart < 0)
                    attrStart = 0;
            }
            

            var index = Xml.IndexOf(attrTag + "\"", attrStart, StringComparison.InvariantCultureIgnoreCase);
            if (index < 0)
                return null;

            return GetAttrVal(Xml, index);
        }

        private static string GetAttrVal(string str, int ix)
        {
            // Returns the text between the first quote at or after ix and the next quote. For
            // example, Square44x44Logo="Assets\Logo.png" gives Assets\Logo.png. Returns null when
            // either quote is missing.
            var attrStart = str.IndexOf('\"', ix);
            if (attrStart < 0 || attrStart == str.Length - 1)
                return null;
            var attrEnd = str.IndexOf('\"', attrStart + 1);

            if (attrEnd < 0)
                return null;

            return str.Substring(attrStart + 1, attrEnd - attrStart - 1);            
        }
    }
}
