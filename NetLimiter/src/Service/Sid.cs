using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

namespace NetLimiter.Service
{
    /// <summary>
    /// A security identifier held in its text form ("S-1-5-..."), compared by value.
    /// </summary>
    [DataContract]
    [Serializable]
    public class Sid : IEquatable<Sid>
    {
        [DataMember(Name = "Value")]
        private string _value;

        internal Sid(string value)
        {
            _value = value;
        }

        /// <summary>
        /// Parses the text form ("S-1-..."); the text is normalised, so equal SIDs compare equal.
        /// </summary>
        public static Sid FromString(string text) => new Sid(new SecurityIdentifier(text).Value);

        /// <summary>
        /// Reads the binary form; null bytes give a null Sid.
        /// </summary>
        public static Sid FromBytes(byte[] bytes) => bytes == null ? null : new Sid(new SecurityIdentifier(bytes, 0).Value);

        /// <summary>
        /// The service SID Windows derives from a service name: S-1-5-80 followed by the SHA-1 of
        /// the upper-case name (UTF-16) read as five little-endian 32-bit sub-authorities.
        /// </summary>
        public static Sid FromServiceName(string serviceName)
        {
            byte[] hash;
            using (var sha1 = SHA1.Create())
                hash = sha1.ComputeHash(Encoding.Unicode.GetBytes(serviceName.ToUpperInvariant()));

            var text = new StringBuilder("S-1-5-80");
            for (int i = 0; i < hash.Length; i += 4)
                text.Append('-').Append(BitConverter.ToUInt32(hash, i));

            return new Sid(text.ToString());
        }

        public byte[] Bytes
        {
            get
            {
                var sid = new SecurityIdentifier(_value);
                var bytes = new byte[sid.BinaryLength];
                sid.GetBinaryForm(bytes, 0);
                return bytes;
            }
        }

        /// <summary>
        /// Service SIDs lie under NT AUTHORITY with the service base RID 80.
        /// </summary>
        public bool IsServiceSid => _value.StartsWith("S-1-5-80-", StringComparison.Ordinal);

        /// <summary>
        /// App package SIDs lie under the app package authority 15 with the base RID 2.
        /// </summary>
        public bool IsStoreAppSid => _value.StartsWith("S-1-15-2-", StringComparison.Ordinal);

        public bool Equals(Sid other) => (object)other != null && _value == other._value;

        public override bool Equals(object obj) => Equals(obj as Sid);

        public override int GetHashCode() => _value.GetHashCode();

        public static bool operator ==(Sid a, Sid b) => Equals(a, b);

        public static bool operator !=(Sid a, Sid b) => !Equals(a, b);

        public override string ToString() => _value;
    }
}
