namespace CoreLib.Net
{
    using System;

    /// <summary>
    /// Inclusive range of addresses of one family, given by its ends or by an address and a
    /// prefix length.
    /// </summary>
    [Serializable]
    public class IPRange
    {
        public IPAddress Start { get; }
        public IPAddress End { get; }

        public IPRange(IPAddress start, IPAddress end)
        {
            Start = start;
            End = end;
        }

        public IPRange(IPAddress addr) : this(addr, addr) { }

        public IPRange(string start, string end) : this(IPAddress.Parse(start), IPAddress.Parse(end)) { }

        public IPRange(string addr, int prefixLen) : this(IPAddress.Parse(addr), prefixLen) { }

        /// <summary>
        /// The host bits of addr below the prefix are cleared for Start and set for End.
        /// </summary>
        public IPRange(IPAddress addr, int prefixLen)
        {
            var start = addr.GetAddressBytes();
            var end = addr.GetAddressBytes();

            for (int i = 0; i < start.Length; i++)
            {
                int bits = Math.Min(Math.Max(prefixLen - i * 8, 0), 8);
                byte mask = (byte)(0xFF00 >> bits);
                start[i] &= mask;
                end[i] |= (byte)~mask;
            }

            Start = new IPAddress(start);
            End = new IPAddress(end);
        }
    }
}
