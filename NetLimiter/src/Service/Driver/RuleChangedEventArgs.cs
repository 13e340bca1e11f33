/*
 * Event data naming a rule by its numeric id, together with its new enabled state.
 */
using System;

namespace NetLimiter.Service.Driver
{
    class RuleChangedEventArgs : EventArgs
    {
        public uint RuleId { get; }
        public bool IsEnabled { get; }

        public RuleChangedEventArgs(uint ruleId, bool isEnabled)
        {
            RuleId = ruleId;
            IsEnabled = isEnabled;
        }
    }
}
