using System;

using System.ServiceModel;
using CoreLib.Net;

using System.ServiceProcess;
using NLInterop;
using CoreLib;


namespace NetLimiter.Service.RuleScheduler
{
    /// <summary>
    /// Pairs a time condition with its previous and next execution times, worked out once from
    /// tmNow. They are not recomputed when the clock moves on.
    /// </summary>
    public class ConditionItem
    {
        DateTime _prevTime;
        DateTime _nextTime;
        public TimeCondition Condition { get; protected set; }

        public DateTime PrevTime { get { return _prevTime; } }
        public DateTime NextTime { get { return _nextTime; } }

        public ConditionItem(TimeCondition condition, DateTime tmNow)
        {
            // A null condition is rejected before any times are computed.
            if (condition == null) throw new ArgumentNullException("condition");

            Condition = condition;

            condition.GetExecutionTime(out _prevTime, out _nextTime, tmNow);

        }
    }


    /// <summary>
    /// represents inverval of data quota reset (time when monthly quota is reseted for example)
    /// </summary>
    public class QuotaInterval
    {
        /// <summary>
        /// scheduler rule
        /// </summary>
        public RuleSchedulerItem Item { get; set; }

        /// <summary>
        /// interval start
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// interval end
        /// </summary>
        public DateTime EndTime { get; set; }
    }
}
