/*
 * Event data naming a rule by its numeric id, together with its quota overflow count.
 */
using System;

namespace NetLimiter.Service.Driver
{
    class QuotaOverflowEventArgs : EventArgs
    {
        public uint RuleId { get; }
        public uint OverflowCount { get; }

        public QuotaOverflowEventArgs(uint ruleId, uint overflowCount)
        {
            RuleId = ruleId;
            OverflowCount = overflowCount;
        }
    }
}
