using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using NetLimiter.DnsCache;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs a dnsmasq on 127.0.0.1:53 (needs root) that answers from a hosts file written here;
    /// App.config points the resolver's setting "DnsResolverServers" at it.
    /// </summary>
    public class DnsmasqFixture : IDisposable
    {
        readonly Process _dnsmasq;
        readonly string _hosts = Path.Combine(Path.GetTempPath(), "DnsCacheTests.hosts");

        public DnsmasqFixture()
        {
            File.WriteAllText(_hosts, "10.20.30.1 alpha.test\n10.20.30.2 beta.test\n");
            _dnsmasq = Process.Start(new ProcessStartInfo("/usr/sbin/dnsmasq",
                "--keep-in-foreground --log-facility=- --conf-file=/dev/null --pid-file= --port=53 --listen-address=127.0.0.1 " +
                "--bind-interfaces --no-resolv --no-hosts --addn-hosts=" + _hosts)
            { UseShellExecute = false, RedirectStandardError = true });
            string line;
            while ((line = _dnsmasq.StandardError.ReadLine()) != null && !line.Contains(_hosts)) { }
            Assert.False(_dnsmasq.HasExited, "dnsmasq did not start");
        }

        public void Dispose()
        {
            _dnsmasq.Kill();
            _dnsmasq.WaitForExit();
            File.Delete(_hosts);
        }
    }

    public class DnsCacheTests : IClassFixture<DnsmasqFixture>
    {
        /// <summary>
        /// A monitored name missing from the cache after a pass goes to the system resolver, which
        /// would leave this machine. So names are added only once the first pass is over (the
        /// thread waits), and all at once (the resolver's lock is held), so none is ever missing.
        /// </summary>
        static Thread StartAndMonitor(DnsCache cache, params string[] names)
        {
            cache.Start();
            var thread = (Thread)typeof(DnsCache).GetField("_thread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cache);
            var wait = Stopwatch.StartNew();
            while (thread.ThreadState != System.Threading.ThreadState.WaitSleepJoin && wait.ElapsedMilliseconds < 10000)
                Thread.Sleep(10);
            Assert.Equal(System.Threading.ThreadState.WaitSleepJoin, thread.ThreadState);
            Thread.Sleep(100);
            lock (typeof(DnsCache).GetField("_resolver", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cache))
            {
                foreach (var name in names)
                    cache.AddMonitoredDns(name);
            }
            return thread;
        }

        [Fact]
        public void MonitoredNamesAreAddedWithTheirAddressesAndStopEndsTheThread()
        {
            var cache = new DnsCache();
            var added = new List<string>();
            var done = new ManualResetEventSlim();
            cache.DnsItemsAdded += (s, e) =>
            {
                lock (added) added.AddRange(e.Items.Select(x => x.ToString()));
                done.Set();
            };

            var thread = StartAndMonitor(cache, "alpha.test", "beta.test");
            var raised = done.Wait(10000);
            cache.Stop();

            Assert.True(raised);
            Assert.Equal(new[] { "alpha.test -> 10.20.30.1", "beta.test -> 10.20.30.2" }, added.OrderBy(x => x));
            Assert.False(thread.IsAlive);
        }

        [Fact]
        public void NamesThatFailAreSkippedAndLaterNamesAreAdded()
        {
            var cache = new DnsCache();
            var added = new List<string>();
            var done = new ManualResetEventSlim();
            var exit = (ManualResetEvent)typeof(DnsCache).GetField("_exitEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cache);
            cache.DnsItemsAdded += (s, e) =>
            {
                lock (added) added.AddRange(e.Items.Select(x => x.ToString()));
                // Ends the pass before the unknown name would go to the system resolver.
                exit.Set();
                done.Set();
            };

            // The server does not know the first name; the second (leading dot) is no legal name.
            StartAndMonitor(cache, "unknown.test", ".beta.test", "alpha.test");
            var raised = done.Wait(10000);
            cache.Stop();

            Assert.True(raised);
            Assert.Equal(new[] { "alpha.test -> 10.20.30.1" }, added);
        }

        [Fact]
        public void StopEndsTheThreadWhenTheResolverFailedToBuild()
        {
            var cache = new DnsCache();
            // As the constructor leaves it when building the resolver throws.
            typeof(DnsCache).GetField("_resolver", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cache, null);
            var exit = (ManualResetEvent)typeof(DnsCache).GetField("_exitEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cache);
            cache.Start();
            var thread = (Thread)typeof(DnsCache).GetField("_thread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cache);

            try { cache.Stop(); }
            finally { exit.Set(); } // so a failed Stop leaves no thread behind

            Assert.False(thread.IsAlive);
        }
    }
}
