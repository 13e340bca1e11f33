/*
 * Shared constants and helpers for the ordered database: file extensions, default chunk size,
 * reading the XML info file and building ClassInfo.
 */
using System;

namespace DorviRix
{
    using System.IO;
    using System.Xml.Serialization;

    public class OrderedDBBase
    {
        public const string DataFileNameExtension = ".dat";
        public const string InfoFileNameExtension = ".xml";
        public const int DefaultChunkSize = 1024;


        public static OrderedDBInfo LoadInfo(string path, string name)
        {
            OrderedDBInfo info = null;

            // Joins path and name with a backslash and adds the .xml extension.
            string fName = path + @"\" + name + InfoFileNameExtension;

            // A missing info file gives null; otherwise the XmlSerializer result is returned.
            if (!File.Exists(fName))
            {
                return null;
            }

            XmlSerializer xs = new XmlSerializer(typeof(OrderedDBInfo));
            using (StreamReader sr = new StreamReader(fName))
            {
                info = (OrderedDBInfo)xs.Deserialize(sr);
            }

            return info;
        }
        public static ClassInfo GetClassInfo(Type t)
        {
            // Value types give null; only classes get a ClassInfo.
            if (!t.IsClass)
            {
                return null;
            }

            return new ClassInfo(t);
        }
    }
}
