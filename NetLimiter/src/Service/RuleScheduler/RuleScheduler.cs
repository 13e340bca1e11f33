/*
 * Schedules rules with time conditions by keeping a one-shot timer aimed at the earliest upcoming
 * condition time. Each rule is wrapped in a RuleSchedulerItem whose Update computes its condition
 * times. OnItemUpdated keeps _nextItem on the item with the earliest Next, and InitInternval arms
 * the timer for it. When the timer fires, every item is re-evaluated on the captured
 * SynchronizationContext, items flagged Removed are dropped, and UpdateRequired is raised.
 */
using CoreLib;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;

namespace NetLimiter.Service.RuleScheduler
{
    public class RuleScheduler
    {
        private static readonly ILogger<RuleScheduler> _logger = Logging.LoggerFactory.CreateLogger<RuleScheduler>();


        public event EventHandler<UpdateRequiredEventArgs> UpdateRequired;

        /// <summary>
        /// AutoReset is off, so each firing happens once; only InitInternval or FireTimerPostponed
        /// arms the timer again.
        /// </summary>
        private System.Timers.Timer _timer = new System.Timers.Timer();

        private SynchronizationContext _synCtx;

        public RuleScheduler()
        {
            // The instance must be created on a thread with a current context, since every timer
            // firing goes through _synCtx.
            this._synCtx = SynchronizationContext.Current; // get current synchronization context - we don't wan't to postback to not the UX thread

            _timer.AutoReset = false;
            _timer.Elapsed += _timer_Elapsed;

            MessageLoop.TimeChanged += MessageLoop_TimeChanged;
            MessageLoop.PowerModeChanged += MessageLoop_PowerModeChanged;
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Send blocks the timer thread until the update has run on the captured context, so
            // updates never overlap other work there.
            _synCtx.Send(o => this.OnTimerElapsed(), null);
        }

        private void OnTimerElapsed()
        {
            try
            {
                UpdateItems();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to update items from timer");
            }
        }

        private void MessageLoop_PowerModeChanged(object sender, PowerModeEventArgs e)
        {
            if (e.ChangeType == PowerModeChangeType.Resume)
            {
                _logger.LogInformation("PowerModeChanged event: resuming from sleep");
                FireTimerPostponed();
            }
        }

        private void MessageLoop_TimeChanged(object sender, EventArgs e)
        {
            _logger.LogInformation("TimeChanged event");
            FireTimerPostponed();
        }

        private void FireTimerPostponed()
        {
            // Replaces any pending interval; the full update that follows aims the timer at the
            // real next time again.
            _timer.Interval = 1000; // in one second (supress anormal system timer state changings)
            _timer.Start();
        }

        public void Initialize(IEnumerable<Rule> rules)
        {
            foreach (var r in rules)
            {
                var item = AddRuleInternal(r);
                // The flag is added after AddRuleInternal because Update inside it resets flags to
                // None. Unlike AddRule, Initialize raises no UpdateRequired.
                item.Flags |= RuleSchedulerUpdateFlags.Loaded;
            }
        }

        /// <summary>
        /// Throws before changing anything if a rule with the same Id is already scheduled.
        /// </summary>
        public RuleSchedulerItem AddRule(Rule rule)
        {
            //if rule already added
            if (_items.FirstOrDefault(x => x.Rule.Id == rule.Id) != null)
                throw new Exception("Can't add rule to scheduler: the rule is already added.");

            var item = AddRuleInternal(rule);
            item.Flags |= RuleSchedulerUpdateFlags.Added;

            OnUpdateRequired(new[] { item });

            return item;
        }

        private RuleSchedulerItem AddRuleInternal(Rule rule)
        {


            var item = new RuleSchedulerItem(rule);
            item.RuleScheduler = this;
            _items.Add(item);

            item.Update();

            OnItemUpdated(item);

            return item;
        }

        protected List<RuleSchedulerItem> _items = new List<RuleSchedulerItem>();

        public RuleSchedulerItem UpdateRule(Rule rule) => UpdateRule(rule, false);
        public RuleSchedulerItem UpdateRule(Rule rule, bool reset)
        {

            var item = _items.FirstOrDefault(x => x.Rule.Id == rule.Id);

            if (item == null)
                throw new ArgumentException("RuleScheduler can't update the rule. Rule not found.");

            item.Update(rule);

            // Reset is set after Update, which starts from cleared flags.
            if (reset)
                item.Flags |= RuleSchedulerUpdateFlags.Reset;

            OnItemUpdated(item);
            OnUpdateRequired(new[] { item });

            return item;
        }

        public RuleSchedulerItem RemoveRule(Rule rule)
        {
            RuleSchedulerItem item = null;
            // AddRule and UpdateRule match on Id, but this compares the rule with ==. When nothing
            // matches, it returns null and raises no event.
            item = _items.FirstOrDefault(x => x.Rule == rule);

            if (item != null)
            {
                RemoveItem(item);
            }

            return item;
        }

        private void RemoveItem(RuleSchedulerItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            _items.Remove(item);
            item.OnRemoved();

            // On a running timer, setting Interval restarts its count. The timer then fires after
            // about 1 ms, and UpdateItems picks a new target.
            if (item == _nextItem)
            {
                _nextItem = null;
                _timer.Interval = 1; // 1 milisecond
            }

            OnUpdateRequired(new[] { item });
        }

        /// <summary>
        /// Makes the item the timer target if it has an upcoming time earlier than the current
        /// target, or if the target has no upcoming time left. When the item already is the
        /// target, its time may have moved, so the earliest item is picked afresh across all items.
        /// </summary>
        private void OnItemUpdated(RuleSchedulerItem item)
        {
            if (_nextItem == item)
            {
                // Example: A is the target at 10:00 and B is due at 10:05. If A's next time moves
                // to 10:10, the rescan makes B the target.
                _nextItem = _items.Where(x => x.Next != null).OrderBy(x => x.Next.NextTime).FirstOrDefault();
                InitInternval();
            }
            else if (item.Next != null
                && (_nextItem?.Next == null || _nextItem.Next.NextTime > item.Next.NextTime))
            {
                _nextItem = item;
                InitInternval();
            }
        }

        public RuleSchedulerItem NextItem => _nextItem;
        private RuleSchedulerItem _nextItem;

        private void InitInternval()
        {
            if (_timer == null)
                return;

            // timer interval

            if (_nextItem != null && _nextItem.Next.NextTime < DateTime.MaxValue)
            {
                var interval = (_nextItem.Next.NextTime - DateTime.UtcNow).TotalMilliseconds;

                // The timer rejects intervals above Int32.MaxValue milliseconds (about 24.8 days),
                // so later times are capped and rechecked when it fires.
                if (interval > Int32.MaxValue)
                    interval = Int32.MaxValue;

                // A time already passed gives zero or a negative span, which becomes 1 ms so the
                // timer fires at once.
                _timer.Interval = interval > 0 ? interval : 1;
                _timer.Start();
            }
            else
                _timer.Stop();
        }

        protected void UpdateItems()
        {
            _logger.LogInformation("Updating items");

            // Cleared so the OnItemUpdated calls below choose afresh. The first item with a next
            // time becomes the target, and each earlier one replaces it.
            _nextItem = null;

            var itemsToRemove = new List<RuleSchedulerItem>();

            //update items
            foreach (var item in _items)
            {
                item.Update();
                OnItemUpdated(item);

                // Removed items are collected and dropped after the loop, since removing from
                // _items inside the foreach would throw.
                if (item.Flags.HasFlag(RuleSchedulerUpdateFlags.Removed))
                    itemsToRemove.Add(item);
            }

            // remove expired items
            foreach (var item in itemsToRemove)
                RemoveItem(item);

            // notify changes to clients
            OnUpdateRequired(Items);
        }

        /// <summary>
        /// Notify clients
        /// </summary>
        public void OnUpdateRequired() => OnUpdateRequired(Items);

        /// <summary>
        /// Notify
        /// </summary>
        /// <param name="items"></param>
        public void OnUpdateRequired(IEnumerable<RuleSchedulerItem> items)
        {
            // Handlers run synchronously on the calling thread. For full updates, Items is the
            // live _items list, not a snapshot.
            UpdateRequired?.Invoke(this, new UpdateRequiredEventArgs() { Items = items });
        }

        public List<RuleSchedulerItem> Items => _items;

        public void Stop()
        {
            // Unsubscribing from the static MessageLoop events stops later time and power changes
            // from re-arming this scheduler.
            MessageLoop.TimeChanged -= MessageLoop_TimeChanged;
            MessageLoop.PowerModeChanged -= MessageLoop_PowerModeChanged;

            if (_timer != null)
                _timer.Stop();

            _items.Clear();
        }
    }
}
