/*
 * Lifecycle states a cached DNS entry moves through between scans.
 */
namespace NetLimiter.DnsCache
{
    public enum DnsItemState
    {
        New,
        Added,
        Active,
        ToDelete,
        Deleted
    }
}
