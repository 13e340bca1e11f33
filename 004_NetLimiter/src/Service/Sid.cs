using System;
using System.Runtime.Serialization;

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
