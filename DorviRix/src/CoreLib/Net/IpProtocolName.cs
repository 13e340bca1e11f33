namespace CoreLib.Net
{
    using System.Collections.Generic;

    /// <summary>
    /// Name of an IP protocol number (the IP header's protocol field); numbers without a name
    /// are named by their digits.
    /// </summary>
    public class IpProtocolName
    {
        static readonly Dictionary<ushort, string> _names = new Dictionary<ushort, string>
        {
            { 1, "ICMP" }, { 2, "IGMP" }, { 6, "TCP" }, { 17, "UDP" }, { 41, "IPv6" }, { 47, "GRE" },
            { 50, "ESP" }, { 51, "AH" }, { 58, "ICMPv6" }, { 132, "SCTP" }
        };

        public string Name { get; }

        IpProtocolName(string name)
        {
            Name = name;
        }

        public static IpProtocolName GetName(ushort protocol)
        {
            return new IpProtocolName(_names.TryGetValue(protocol, out var name) ? name : protocol.ToString());
        }
    }
}
