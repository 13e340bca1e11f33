using System;
using System.Runtime.Serialization;

namespace NetLimiter.Service
{
    public enum RuleConditionAction
    {
        Start,
        Stop,
        Reset,
        Delete
    }

    public enum TimeConditionRepeat
    {
        Once,
        Daily,
        Monthly
    }

    [DataContract]
    [Serializable]
    [KnownType(typeof(TimeCondition))]
    public abstract class RuleCondition
    {
        [DataMember]
        public RuleConditionAction Action { get; set; }
    }

    /// <summary>
    /// Triggers its action at Time (UTC), then, if it repeats, on every following day or month at
    /// the same time of day (day of month for Monthly).
    /// </summary>
    [DataContract]
    [Serializable]
    public class TimeCondition : RuleCondition
    {
        [DataMember]
        public DateTime Time { get; set; }

        [DataMember]
        public TimeConditionRepeat Repeat { get; set; }

        /// <summary>
        /// When a reset last ran; the scheduler compares it with the latest trigger.
        /// </summary>
        [DataMember]
        public DateTime LastExecuted { get; set; }

        /// <summary>
        /// prev: the latest trigger at or before now, or DateTime.MinValue; next: the first trigger
        /// after now, or DateTime.MaxValue.
        /// </summary>
        public void GetExecutionTime(out DateTime prev, out DateTime next, DateTime now)
        {
            prev = DateTime.MinValue;
            next = Time;
            if (Time > now)
                return;

            int k = Repeat == TimeConditionRepeat.Daily ? (int)((now - Time).Ticks / TimeSpan.TicksPerDay)
                : Repeat == TimeConditionRepeat.Monthly ? (now.Year - Time.Year) * 12 + now.Month - Time.Month : 0;

            prev = At(k);
            if (prev > now)
                prev = At(--k);

            next = Repeat == TimeConditionRepeat.Once ? DateTime.MaxValue : At(k + 1);
        }

        DateTime At(int k) => Repeat == TimeConditionRepeat.Daily ? Time.AddDays(k) : Time.AddMonths(k);
    }
}
