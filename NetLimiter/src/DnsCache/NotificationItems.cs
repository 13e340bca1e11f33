using NetLimiter.Notifications;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

namespace NetLimiter.DnsCache
{
    /// <summary>
    /// Triggered when new set of DNS records have been added to DNS cache
    /// </summary>
    public class DnsEventArgs : EventArgs
    {
        /// <summary>
        /// The new records added to the DNS cache in this event.
        /// </summary>
        public List<DnsItem> Items { get; internal set; }
    }

    /// <summary>
    /// Represents DNS cache record
    /// </summary>
    public class DnsItem
    {
        /// <summary>
        /// A unique ID of the DNS record, there might exist items with same addresses and names, but with different runtime ids
        /// </summary>
        public ulong RuntimeId { get; internal set; }

        /// <summary>
        /// An id of the DNS record
        /// </summary>
        public int Key { get; internal set; }

        /// <summary>
        /// A domain / host name
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// An IP address
        /// </summary>
        public string Address { get; internal set; }

        /// <summary>
        /// Specifies whether the Address is IPv6 address or not
        /// </summary>
        public bool IsIpv6 { get; internal set; }

        /// <summary>
        /// Records are reported with this flag, so consumers must check it when applying updates
        /// rather than treating every item as an addition.
        /// </summary>
        public bool IsDeleted { get; internal set; }

        /// <summary>
        /// A time when the record becomes obsolete
        /// </summary>
        public ulong ExpirationTime { get; internal set; }

        /// <summary>
        /// Output looks like "host -&gt; address", with the name first, for display and logging.
        /// </summary>
        public override string ToString()
        {
            return this.Name + " -> " + this.Address;
        }
    }
}
