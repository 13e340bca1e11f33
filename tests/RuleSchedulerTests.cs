/*
 * Tests rule scheduling by time conditions, both through a running RuleScheduler and through
 * RuleSchedulerItem.Update and GetQuotaIntervals called with fixed times. Most timing tests work
 * from Day, a UTC midnight, with daily conditions anchored days before it, so their results do not
 * depend on when the tests run. Tests of a running scheduler use conditions a second or some hours
 * ahead of the clock and call Stop when done.
 */
using System;
using System.Linq;
using System.Threading;
using NetLimiter.Service;
using NetLimiter.Service.RuleScheduler;
using NetLimiter.Service.Synchronization;
using Xunit;

public class RuleSchedulerTests
{
    /// <summary>
    /// A UTC midnight used as today; offsets from it give yesterday, hours within today and earlier
    /// anchors.
    /// </summary>
    static readonly DateTime Day = new DateTime(2024, 3, 10, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Once is the default repeat, so a condition fires a single time unless another repeat is
    /// given.
    /// </summary>
    static TimeCondition Cond(RuleConditionAction action, DateTime time, TimeConditionRepeat repeat = TimeConditionRepeat.Once) =>
        new TimeCondition { Action = action, Time = time, Repeat = repeat };

    static Rule NewRule(params TimeCondition[] conditions)
    {
        var rule = new LimitRule(RuleDir.In, 1000);
        rule.Conditions.AddRange(conditions);
        return rule;
    }

    // Runs a scheduler holding the rule on a SynCtx thread until it reports the flag; returns the
    // number of items left in it.
    static int RunUntil(Rule rule, RuleSchedulerUpdateFlags flag)
    {
        var ctx = new SynCtx();
        ctx.Start();
        try
        {
            var seen = new ManualResetEventSlim();
            RuleScheduler scheduler = null;
            // The scheduler is created and fed on the SynCtx thread, and later read and stopped
            // there through Send, so it is only touched from that thread.
            ctx.Send(_ =>
            {
                scheduler = new RuleScheduler();
                scheduler.UpdateRequired += (s, e) => { if (e.Items.Any(i => i.Flags.HasFlag(flag))) seen.Set(); };
                scheduler.AddRule(rule);
            }, null);
            // The condition lies a second ahead, so nothing may be reported right after adding.
            Assert.False(seen.IsSet);
            // Waits up to ten seconds for the scheduler's timer to fire and report the flag.
            Assert.True(seen.Wait(10000));
            var count = 0;
            ctx.Send(_ => { count = scheduler.Items.Count; scheduler.Stop(); }, null);
            return count;
        }
        finally
        {
            ctx.Stop();
        }
    }

    [Fact]
    public void TimerStartsTheRuleWhenItsStartTimeComes()
    {
        var rule = NewRule(Cond(RuleConditionAction.Start, DateTime.UtcNow.AddSeconds(1)));

        // One item remains after the start fires, and the rule is now active.
        Assert.Equal(1, RunUntil(rule, RuleSchedulerUpdateFlags.ActionChanged));
        Assert.True(rule.IsActive);
    }

    [Fact]
    public void PassedDeleteConditionRemovesTheItem()
    {
        var rule = NewRule(Cond(RuleConditionAction.Delete, DateTime.UtcNow.AddSeconds(1)));

        // The item is gone after the delete fires.
        Assert.Equal(0, RunUntil(rule, RuleSchedulerUpdateFlags.Removed));
        Assert.False(rule.IsActive);
    }

    [Fact]
    public void DailyRuleIsActiveBetweenStartAndStop()
    {
        // Start at 8:00 and stop at 16:00 every day, anchored three days before Day.
        var rule = NewRule(Cond(RuleConditionAction.Start, Day.AddDays(-3).AddHours(8), TimeConditionRepeat.Daily),
            Cond(RuleConditionAction.Stop, Day.AddDays(-3).AddHours(16), TimeConditionRepeat.Daily));
        var item = new RuleSchedulerItem(rule);

        // The hours are out of order, so the state has to be worked out from the given time alone;
        // the rule counts as active from the exact start hour and inactive from the exact stop
        // hour.
        foreach (var (hour, active) in new[] { (7, false), (8, true), (16, false), (23, false), (12, true) })
        {
            item.Update(null, Day.AddHours(hour));
            Assert.Equal(active, rule.IsActive);
        }
        // After the last update at 12:00 the next event is that day's stop at 16:00.
        Assert.Equal(Day.AddHours(16), item.Next.NextTime);
    }

    [Fact]
    public void StateDoesNotDependOnTheOrderOfConditions()
    {
        // A one-time stop yesterday at 9:00, and a daily reset at midnight whose latest run is Day
        // itself.
        TimeCondition Stop() => Cond(RuleConditionAction.Stop, Day.AddDays(-1).AddHours(9));
        TimeCondition Reset() => Cond(RuleConditionAction.Reset, Day.AddDays(-5), TimeConditionRepeat.Daily);

        // Both orders have to give the same result: not started, with a reset reported.
        foreach (var rule in new[] { NewRule(Stop(), Reset()), NewRule(Reset(), Stop()) })
        {
            var item = new RuleSchedulerItem(rule);
            item.Update(null, Day.AddHours(10));
            Assert.False(item.IsStarted);
            Assert.True(item.Flags.HasFlag(RuleSchedulerUpdateFlags.Reset));
        }
    }

    [Fact]
    public void MonthlyConditionGivesTheLastPassedAndNextDay()
    {
        // Anchored on the 15th two months before the reference time, which lies nine days before
        // Day; the expected results are the 15th of the month before the reference month and of
        // the reference month itself.
        Cond(RuleConditionAction.Reset, new DateTime(2024, 1, 15, 0, 0, 0, DateTimeKind.Utc), TimeConditionRepeat.Monthly)
            .GetExecutionTime(out var prev, out var next, Day.AddDays(-9));

        // These DateTimes have unspecified kind, and DateTime equality compares only ticks, so
        // they still match UTC results.
        Assert.Equal(new DateTime(2024, 2, 15), prev);
        Assert.Equal(new DateTime(2024, 3, 15), next);
    }

    [Fact]
    public void QuotaIntervalsCoverOnlyTheStartedTimeSinceTheReset()
    {
        var since = Day.AddDays(-20);
        // Reset and start daily at midnight, stop daily at 8:00.
        var rule = NewRule(Cond(RuleConditionAction.Reset, since, TimeConditionRepeat.Daily),
            Cond(RuleConditionAction.Start, since, TimeConditionRepeat.Daily),
            Cond(RuleConditionAction.Stop, since.AddHours(8), TimeConditionRepeat.Daily));

        // At 10:00 only today's started span since the midnight reset counts, from 0:00 to 8:00.
        var span = Assert.Single(RuleSchedulerItem.GetQuotaIntervals(rule, Day.AddHours(10)));

        Assert.Equal(Day, span.StartTime);
        Assert.Equal(Day.AddHours(8), span.EndTime);
    }

    [Fact]
    public void QuotaIntervalsStartAtTheLatestOfSeveralResets()
    {
        // The daily reset's latest run, Day's midnight, is later than the one-time reset five days
        // back, so the span starts at Day.
        var rule = NewRule(Cond(RuleConditionAction.Reset, Day.AddDays(-20), TimeConditionRepeat.Daily),
            Cond(RuleConditionAction.Reset, Day.AddDays(-5)));

        var span = Assert.Single(RuleSchedulerItem.GetQuotaIntervals(rule, Day.AddHours(10)));

        Assert.Equal(Day, span.StartTime);
    }

    [Fact]
    public void QuotaIntervalsOfAnEarlierDayLeaveTheRuleAsItIs()
    {
        var since = Day.AddDays(-20);
        var rule = NewRule(Cond(RuleConditionAction.Reset, since, TimeConditionRepeat.Daily),
            Cond(RuleConditionAction.Start, since.AddHours(8), TimeConditionRepeat.Daily),
            Cond(RuleConditionAction.Stop, since.AddHours(16), TimeConditionRepeat.Daily));
        var item = new RuleSchedulerItem(rule);
        // At 20:00 the rule is past today's stop at 16:00, so it is inactive.
        item.Update(null, Day.AddHours(20));

        // ToList forces the intervals of an earlier day to be computed.
        RuleSchedulerItem.GetQuotaIntervals(rule, Day.AddDays(-2).AddHours(10)).ToList();

        Assert.False(rule.IsActive);
        item.Update(null, Day.AddHours(20));
        // A second update at the same time reports no new reset; the test expects the query to
        // have changed neither the item nor the rule.
        Assert.False(item.Flags.HasFlag(RuleSchedulerUpdateFlags.Reset));
    }

    [Fact]
    public void PassedDeleteConditionLeavesAnUpdatedRuleInactive()
    {
        var rule = NewRule(Cond(RuleConditionAction.Delete, Day));

        // The update time lies an hour after the delete time.
        new RuleSchedulerItem(rule).Update(null, Day.AddHours(1));

        Assert.False(rule.IsActive);
    }

    [Fact]
    public void AddingARuleTwiceThrows()
    {
        var scheduler = new RuleScheduler();
        var rule = NewRule();
        scheduler.AddRule(rule);

        // Assert.Throws demands exactly Exception, not a derived type.
        Assert.Throws<Exception>(() => scheduler.AddRule(rule));
        scheduler.Stop();
    }

    [Fact]
    public void TargetMovedLaterGivesWayToTheEarliestRule()
    {
        var scheduler = new RuleScheduler();
        var first = NewRule(Cond(RuleConditionAction.Start, DateTime.UtcNow.AddHours(1)));
        scheduler.AddRule(first);
        // AddRule returns the scheduler item it made for the rule.
        var second = scheduler.AddRule(NewRule(Cond(RuleConditionAction.Start, DateTime.UtcNow.AddHours(2))));
        // Moving the first rule's start past the second's makes the second the earliest pending
        // item once UpdateRule runs.
        first.Conditions[0] = Cond(RuleConditionAction.Start, DateTime.UtcNow.AddHours(3));
        scheduler.UpdateRule(first);

        Assert.Same(second, scheduler.NextItem);
        scheduler.Stop();
    }

    [Fact]
    public void RuleAddedAfterTheTargetLostItsNextTimeBecomesTheTarget()
    {
        var scheduler = new RuleScheduler();
        var first = NewRule(Cond(RuleConditionAction.Start, DateTime.UtcNow.AddHours(1)));
        scheduler.AddRule(first);
        // With no conditions left the first rule has no next time, so a rule added later has to
        // take over as the target.
        first.Conditions.Clear();
        scheduler.UpdateRule(first);

        var second = scheduler.AddRule(NewRule(Cond(RuleConditionAction.Start, DateTime.UtcNow.AddHours(2))));

        Assert.Same(second, scheduler.NextItem);
        scheduler.Stop();
    }
}
