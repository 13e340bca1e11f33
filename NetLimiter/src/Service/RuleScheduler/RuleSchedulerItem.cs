using System;
using System.Collections.Generic;
using System.Linq;

namespace NetLimiter.Service.RuleScheduler
{
    /// <summary>
    /// Works out, from a rule's time conditions, the last and next trigger times, whether the rule
    /// is started now, and which reset or delete conditions have come due.
    /// </summary>
    public class RuleSchedulerItem
    {
        public RuleScheduler RuleScheduler { get; internal set; }

        private Rule _rule;
        public Rule Rule
        {
            get => _rule;
            protected set
            {
                if (value == null)
                    throw new ArgumentNullException("Rule", "Rule can't be null");

                _rule = value;
            }
        }

        public ConditionItem Prev { get; protected set; }

        public ConditionItem PrevReset { get; protected set; }

        public ConditionItem PrevStartStop { get; protected set; }

        public ConditionItem Next { get; protected set; }

        public ConditionItem NextStartStop { get; protected set; }

        public bool? WasStarted { get; protected set; }

        public bool IsStarted { get; protected set; }

        public RuleSchedulerUpdateFlags Flags { get; set; }

        public RuleSchedulerItem(Rule rule)
        {
            Rule = rule;
        }

        /// <summary>
        /// Flags are rebuilt on every call. tmNow lets callers evaluate the rule at any instant.
        /// includeLastReset treats a due reset as new even if it already ran, and leaves the rule's
        /// LastExecuted and IsActive as they are, as it only evaluates the rule.
        /// </summary>
        public void Update(Rule rule = null, DateTime? tmNow = null, bool includeLastReset = false)
        {

            Flags = RuleSchedulerUpdateFlags.None;


            tmNow = tmNow ?? DateTime.UtcNow;

            //update rule
            if (rule != null)
            {
                _rule = rule;
                Flags |= RuleSchedulerUpdateFlags.Updated;
            }

            //apply conditions
            WasStarted = IsStarted;

            Next = PrevStartStop = NextStartStop = Prev = null;
            // Only TimeCondition entries take part, and other condition types are ignored. With no
            // conditions, the rule counts as started.
            foreach (var c in this.Rule.Conditions.OfType<TimeCondition>())
            {
                // loop prev next for item
                var item = new ConditionItem(c, tmNow.Value);

                //action is start or stop
                var is_action_start_stop = item.Condition.Action == RuleConditionAction.Start || item.Condition.Action == RuleConditionAction.Stop;

                // find prev time
                if (item.PrevTime > DateTime.MinValue)
                {
                    if (Prev == null || Prev.PrevTime < item.PrevTime)
                        Prev = item;

                    if (is_action_start_stop)
                    {
                        if (PrevStartStop == null || PrevStartStop.PrevTime < item.PrevTime)
                            PrevStartStop = item;
                    }

                    if (item.Condition.Action == RuleConditionAction.Delete)
                    {
                        // A delete condition that has passed marks the item Removed. UpdateItems
                        // then takes it out of the scheduler.
                        OnRemoved();
                    }
                    else if (item.Condition.Action == RuleConditionAction.Reset)
                    {
                        // A reset fires once per occurrence: only when LastExecuted is earlier
                        // than the latest trigger time. Recording it sets SaveRequired so the rule
                        // gets persisted. PrevReset is the latest of the resets that fire.
                        if (includeLastReset || item.Condition.LastExecuted < item.PrevTime)
                        {
                            if (!includeLastReset)
                                item.Condition.LastExecuted = tmNow.Value;
                            Flags |= RuleSchedulerUpdateFlags.SaveRequired;

                            Flags |= RuleSchedulerUpdateFlags.Reset;
                            if (PrevReset == null || PrevReset.PrevTime < item.PrevTime)
                                PrevReset = item;
                        }
                    }
                }

                // find next time
                if (item.NextTime < DateTime.MaxValue)
                {
                    if (Next == null || Next.NextTime > item.NextTime)
                        Next = item;

                    if (is_action_start_stop)
                    {
                        if (NextStartStop == null || NextStartStop.NextTime > item.NextTime)
                            NextStartStop = item;
                    }
                }

            }


            //determine current action
            if (PrevStartStop == null)
            {
                // Nothing has triggered yet, so the state is taken as the opposite of the upcoming
                // action. Example: if the next action is Start, the rule counts as stopped until
                // then.
                if (NextStartStop != null)
                    IsStarted = NextStartStop.Condition.Action != RuleConditionAction.Start;
                else
                    IsStarted = true; // start/stop not included into rule: always IsStarted
            }
            else
                IsStarted = PrevStartStop.Condition.Action == RuleConditionAction.Start;


            // update rule state; a rule removed by its delete condition stays inactive
            if (!includeLastReset)
                _rule.IsActive = this.IsStarted && _rule.IsEnabled && !Flags.HasFlag(RuleSchedulerUpdateFlags.Removed);


            //update action, to notify AppWebApi / dbEntities
            if (WasStarted != IsStarted)
                Flags |= RuleSchedulerUpdateFlags.ActionChanged;


        }

        internal void OnRemoved()
        {
            Flags |= RuleSchedulerUpdateFlags.Removed;

            // update rule state so that it counts no more to the total statistics
            _rule.IsActive = false;
        }

        /// <summary>
        /// Splits the time from the latest reset up to tmNow into spans between condition triggers,
        /// and yields only the spans where the rule was started. Example: reset at 0:00, stop at
        /// 8:00, and tmNow at 10:00 yields a single span from 0:00 to 8:00.
        /// </summary>
        public static IEnumerable<QuotaInterval> GetQuotaIntervals(Rule rule, DateTime? tmNow = null)
        {
            if (rule == null)
                throw new ArgumentNullException("rule");

            tmNow = tmNow ?? DateTime.UtcNow;

            var tmPrev = tmNow.Value;

            var item = new RuleSchedulerItem(rule);
            // This first pass only finds the latest reset, which becomes the start of the counting
            // period. Without one, the period starts at DateTime.MinValue.
            item.Update(null, tmPrev, true);

            // determine the initial state
            tmPrev = item.PrevReset == null ? DateTime.MinValue : item.PrevReset.PrevTime;

            for (; ; )
            {
                item.Update(null, tmPrev, true);

                var tmNext = item.Next != null ? item.Next.NextTime : tmNow.Value;
                // Spans are clipped at tmNow, and reaching tmNow ends the loop. Each pass moves
                // tmPrev forward, so the loop always ends.
                if (tmNext > tmNow.Value)
                    tmNext = tmNow.Value;

                if (item.IsStarted)
                    yield return new QuotaInterval { StartTime = tmPrev, EndTime = tmNext, Item = item };

                // if we're at the end then return
                if (tmNext == tmNow.Value)
                    break;

                tmPrev = tmNext;
            }
        }
    }

    /// <summary>
    /// Carries the items whose state changed to UpdateRequired subscribers. For full updates this
    /// is the scheduler's live list.
    /// </summary>
    public class UpdateRequiredEventArgs : EventArgs
    {
        public IEnumerable<RuleSchedulerItem> Items { get; set; }
    }
}
