using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NetLimiter.Service
{
    public enum RuleDir
    {
        In,
        Out
    }

    /// <summary>
    /// A rule on a filter; versioned like Filter, so the scheduler and the exceptions know it by Id.
    /// The subclasses redeclare Dir as their own data member.
    /// </summary>
    [DataContract]
    [Serializable]
    [KnownType(typeof(FwRule))]
    [KnownType(typeof(LimitRule))]
    [KnownType(typeof(IgnoreRule))]
    public abstract class Rule : NLVersioned<Rule>
    {
        protected Rule(RuleDir dir)
        {
            Dir = dir;
        }

        public RuleDir Dir { get; set; }

        [DataMember]
        public List<RuleCondition> Conditions { get; protected set; } = new List<RuleCondition>();

        [DataMember]
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// Set by the rule scheduler: enabled and started by its time conditions.
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }
    }
}
