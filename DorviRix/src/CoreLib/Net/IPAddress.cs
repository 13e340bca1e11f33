namespace CoreLib.Net
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The framework's address under CoreLib's name, compared by value with == as well as Equals.
    /// Only the address bytes are serialized, not the base class's cached text and hash, so equal
    /// addresses serialize alike.
    /// </summary>
    [Serializable]
    public class IPAddress : System.Net.IPAddress, ISerializable
    {
        public IPAddress(byte[] address) : base(address) { }

        protected IPAddress(SerializationInfo info, StreamingContext context)
            : base((byte[])info.GetValue("Address", typeof(byte[]))) { }

        public static new IPAddress Parse(string ipString)
        {
            return new IPAddress(System.Net.IPAddress.Parse(ipString).GetAddressBytes());
        }

        public static bool operator ==(IPAddress a, IPAddress b) => Equals(a, b);
        public static bool operator !=(IPAddress a, IPAddress b) => !Equals(a, b);

        public override bool Equals(object comparand) => base.Equals(comparand);
        public override int GetHashCode() => base.GetHashCode();

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Address", GetAddressBytes());
        }
    }
}
