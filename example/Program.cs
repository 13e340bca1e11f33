using System;
using System.IO;
using System.Linq;
using DorviRix;
using NetLimiter.Service;
using NetLimiter.Service.RuleScheduler;
using NLClientApp.Core;

// Shows how the libraries are called: an ordered record file, a country lookup from a CSV file,
// a filter built from criteria and found again, and a rule with a daily start and stop.
class Program
{
    public class Record
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    static void Main()
    {
        var dir = Path.Combine(Path.GetTempPath(), "example-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);

        // Ordered record file: write, append, first and last record.
        var db = OrderedDB<Record, int>.Open(dir, "records", true, 256);
        db.Save(Enumerable.Range(1, 50).Select(i => new Record { Id = i, Name = "item " + i }), true);
        db.Save(new[] { new Record { Id = 51, Name = "appended" } }, false);
        var last = OrderedDB<Record, int>.GetLastItem(dir, "records");
        Console.WriteLine("first: {0}, last: {1} {2}", OrderedDB<Record, int>.GetFirstItem(dir, "records").Id, last.Id, last.Name);

        // Country of an address, from a CSV file of ranges.
        var csv = Path.Combine(dir, Ip2LocationOLD.Ip2Location.CountriesFilename);
        File.WriteAllText(csv, "\"1.0.0.0\",\"1.0.0.255\",\"16777216\",\"16777471\",\"AU\",\"Australia\"\n" +
            "\"1.0.1.0\",\"1.0.3.255\",\"16777472\",\"16778239\",\"CN\",\"China\"\n");
        var ip2loc = new Ip2LocationOLD.Ip2Location();
        ip2loc.LoadCountries(csv);
        Console.WriteLine("1.0.2.3 is in {0}", ip2loc.GetLocation("1.0.2.3").Country);

        // A filter built from criteria, then found again in a list.
        var searcher = new FilterSearcher { Path = @"C:\Program Files\App\app.exe", LocalPort = 443, IpProtocol = 6 };
        var filter = searcher.Create();
        var found = searcher.Search(new[] { new Filter("other"), filter }).Single();
        Console.WriteLine("filter: {0}, found again: {1}", filter.Name, found == filter);

        // A rule that starts at 8:00 and stops at 16:00 every day (UTC).
        var day = new DateTime(2024, 3, 10, 0, 0, 0, DateTimeKind.Utc);
        var rule = new LimitRule(RuleDir.In, 1000);
        rule.Conditions.Add(new TimeCondition { Action = RuleConditionAction.Start, Time = day.AddHours(8), Repeat = TimeConditionRepeat.Daily });
        rule.Conditions.Add(new TimeCondition { Action = RuleConditionAction.Stop, Time = day.AddHours(16), Repeat = TimeConditionRepeat.Daily });
        var item = new RuleSchedulerItem(rule);
        foreach (var hour in new[] { 7, 12, 17 })
        {
            item.Update(null, day.AddDays(1).AddHours(hour));
            Console.WriteLine("rule at {0}:00 active: {1}", hour, rule.IsActive);
        }

        Directory.Delete(dir, true);
    }
}
