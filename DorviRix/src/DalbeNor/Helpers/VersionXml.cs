/*
 * Wraps a System.Version so XmlSerializer can store it as the plain text of a Version element: the
 * serializer ignores the Version property and Value carries its string form, while the implicit
 * conversions let the wrapper stand in for a Version.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace DalbeNor.Helpers {
    [Serializable]
    [XmlType("Version")]
    public class VersionXml {
        public VersionXml() {
            Version = null;
        }

        public VersionXml(Version Version) {
            this.Version = Version;
        }

        [XmlIgnore]
        public Version Version { get; set; }

        [XmlText]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string Value {
            get => Version != null ? Version.ToString() : String.Empty;
            // TryParse leaves ver null on failure, so empty or malformed text deserializes to a
            // null Version, which the getter writes back as an empty string; "1.2.3" round-trips
            // unchanged.
            set {
                Version.TryParse(value, out Version ver);
                Version = ver;
            }
        }

        public static implicit operator Version(VersionXml VersionXml) {
            return VersionXml.Version;
        }

        public static implicit operator VersionXml(Version Version) {
            return new VersionXml(Version);
        }

        public override string ToString() {
            return Value;
        }
    }
}
