/*
 * Shared enumerations for connection events, connection log actions, connection and filter kinds,
 * flow priority and firewall actions, plus the FilterAddedDelegate callback type. ConnectionType,
 * FilterPerType and FwAction are marked Serializable.
 */
using System;

namespace NetLimiter.Service
{
    public enum CnnEventType
    {
        NoEvent,
        Connect,
        Accept,
        Listen,
        Close
    }

    /// <summary>
    /// Splits connect, accept and listen events by outcome, such as allowed, allowed by a rule or
    /// denied, and keeps Close as its own value.
    /// </summary>
    public enum CnnEventType2
    {
        NoEvent,
        ConnectAllowed,
        ConnectAllowedByRule,
        ConnectDenied,
        AcceptAllowedByRule,
        AcceptDenied,
        ListenAllowedByRule,
        ListenAllowed,
        ListenDenied,
        Close
    }

    public enum CnnLogAction
    {
        NoAction,
        RegiterActual,
        RegiterStats,
        Unregiter,
    }

    [Serializable]
    public enum ConnectionType
    {
        None,
        Listen,
        Accept,
        Connect
    }

    public delegate void FilterAddedDelegate(Filter flt);

    [Serializable]
    public enum FilterPerType
    {
        None,
        PerConnection,
        PerProcess,
        PerApp
    }

    public enum FilterType
    {
        Zone,
        Filter,
        Composite
    }

    /// <summary>
    /// Values run from None at 0 to Critical at 4, so numeric order follows priority order.
    /// </summary>
    public enum FlowPriority
    {
        None,
        Low,
        Normal,
        High,
        Critical
    }

    [Serializable]
    public enum FwAction
    {
        None,
        Ask,
        Allow,
        Deny,
        Block
    }
}
