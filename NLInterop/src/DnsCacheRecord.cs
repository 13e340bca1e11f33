/*
 * Holds one cached DNS entry as a settable name, address, time-to-live and IPv6 flag, with a short
 * text form.
 */
using System.Runtime.InteropServices;

namespace NLInterop
{
    public class DnsCacheRecord
    {
        private string _name;
        private string _addr;
        private int _ttl;
        private bool _isIpv6;

        public string Name { get => _name; set => _name = value; }
        public string Addr { get => _addr; set => _addr = value; }
        public bool IsIpv6
        {
            // Both accessors marshal the flag as a one-byte value when called across interop,
            // rather than the default four-byte Boolean.
            [return: MarshalAs(UnmanagedType.U1)] get => _isIpv6;
            [param: MarshalAs(UnmanagedType.U1)] set => _isIpv6 = value;
        }
        public int Ttl { get => _ttl; set => _ttl = value; }

        /// <summary>
        /// Leaves out the TTL and IPv6 flag, and a null field adds nothing, so name "a" with a null
        /// address gives "a -&gt; ".
        /// </summary>
        public override string ToString()
        {
            return _name + " -> " + _addr;
        }
    }
}
