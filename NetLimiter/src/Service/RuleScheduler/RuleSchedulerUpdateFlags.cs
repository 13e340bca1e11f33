/*
 * Combinable bit flags for rule scheduler updates; None is zero and each other value a distinct
 * bit.
 */
using System;

namespace NetLimiter.Service.RuleScheduler
{
    [Flags]
    public enum RuleSchedulerUpdateFlags
    {
        None = 0,
        Loaded = 1,
        Added = 2,
        Updated = 4,
        Reset = 8,
        Removed = 16,
        SaveRequired = 32,
        ActionChanged = 64
    }
}
