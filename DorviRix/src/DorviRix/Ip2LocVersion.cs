using System;
using DalbeNor.Helpers;

namespace DorviRix
{
    /// <summary>
    /// The content of Ip2LocVersion.xml: the data version and the package zip that holds it.
    /// </summary>
    [Serializable]
    public class Ip2LocVersion
    {
        public VersionXml Version { get; set; }
        public string PackageFileName { get; set; }
    }
}
