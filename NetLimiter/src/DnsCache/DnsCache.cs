/*
 * Keeps an in-memory table of domain name and address pairs and reports additions and removals
 * through events. The pairs come from the system DNS cache and from the resolver's own query
 * results. Start launches one worker thread that runs a pass each time the refresh event is
 * signalled, by Refresh, the optional timer or the resolver's Resolved event, until Stop sets the
 * exit event. Each pass marks expired items, keeps any that are seen again, adds new pairs up to a
 * size cap, drops the rest, and raises DnsItemsRemoved before DnsItemsAdded. Only the worker
 * thread touches the item table; after each pass it looks up monitored domains that are missing
 * from the table.
 */
using Microsoft.Extensions.Logging;
using NLInterop;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace NetLimiter.DnsCache
{
    public class DnsCache 
    {
        static readonly ILogger<DnsCache> _logger = Logging.LoggerFactory.CreateLogger<DnsCache>();

        Thread _thread;
        Timer _timer;

        public event EventHandler<DnsEventArgs> DnsItemsAdded;
        public event EventHandler<DnsEventArgs> DnsItemsRemoved;

        /// <summary>
        /// Auto-reset, so several Refresh calls made while a pass is running fold into one further
        /// pass.
        /// </summary>
        AutoResetEvent _refreshEvent = new AutoResetEvent(false);
        ManualResetEvent _exitEvent = new ManualResetEvent(false);

        int _minRefreshInternval;

        /// <summary>
        /// Keyed by GetKey of name and address; read and written only by ThreadProc.
        /// </summary>
        Dictionary<int, DnsItem> _items = new Dictionary<int, DnsItem>();

        ulong _runtimeId;
        DnsWin32CacheHelper _dns;
        
        /// <summary>
        /// One args object is reused for every raise, and the next event replaces its Items, so a
        /// handler must copy the list if it keeps it.
        /// </summary>
        DnsEventArgs _eventArgs = new DnsEventArgs();

        /// <summary>
        /// Cap on stored items; once it is reached, a pass stops taking records.
        /// </summary>
        public const int NameCountSafetyLimit = 2048;
        
        DnsResolver _resolver;
        ConcurrentBag<string> _monitoredDomains = new ConcurrentBag<string>();
        /// <summary>
        /// If the resolver can't be created, the cache still runs on system records alone, and
        /// every use of _resolver is null-guarded.
        /// </summary>
        public DnsCache() 
        {
            _dns = new DnsWin32CacheHelper();
            try
            {
                _resolver = new DnsResolver();
                _resolver.Resolved += OnResolved;
            }
            catch(Exception e)
            {
                _logger.LogError(e, "Failed to create dns resolver");
            }
        }

        private void OnResolved(object sender, EventArgs e)
        {
            Refresh();
        }

        public void Start(TimeSpan? autoRefreshInterval = null, int minRefreshInternval = 0)
        {
            _logger.LogInformation("Starting dns cache");
            // Signalled before the thread starts, so the first pass runs at once instead of
            // waiting for the timer or the resolver.
            _refreshEvent.Set();

            _exitEvent.Reset();
            _thread = new Thread(ThreadProc);
            _thread.Start();

            _minRefreshInternval = minRefreshInternval;
            // A null or non-positive interval leaves refreshing to explicit calls and resolver
            // events.
            if (autoRefreshInterval != null && autoRefreshInterval.Value.Ticks > 0)
            {
                _timer = new Timer(OnRefreshTimer, null, autoRefreshInterval.Value, autoRefreshInterval.Value);
            }

            _resolver?.Start();
        }

        public void Stop()
        {
            _logger.LogInformation("Stopping dns cache...");
            // A resolver that failed to build has nothing to stop.
            var task = _resolver?.StopAsync() ?? Task.CompletedTask;
            task.ConfigureAwait(false);
            // Blocks until the resolver worker ends, so no Resolved callback arrives after the
            // timer and thread are torn down.
            task.Wait();

            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }

            if (_thread != null)
            {
                // The thread finishes its current pass before Join returns.
                _exitEvent.Set();
                _thread.Join();
                _thread = null;
            }

            _logger.LogInformation("Dns cache stopped");
        }

        public void Refresh()
        {
            _refreshEvent.Set();
        }

        void OnRefreshTimer(object state) 
        {
            Refresh();
        }

        public void AddMonitoredDns(string dns) 
        {            
            _resolver?.AddDomain(dns);
            _monitoredDomains.Add(dns);
        }

        public void RemoveMonitoredDns(string dns) 
        {
        }

        void ThreadProc() 
        {
            _logger.LogInformation("Start: dns cache thread");
            WaitHandle[] waitHandles = new WaitHandle[] { _exitEvent, _refreshEvent };
            
            // WaitAny reports the lowest index when both events are set, so exit takes priority
            // over a pending refresh.
            while (waitHandles[WaitHandle.WaitAny(waitHandles)] != _exitEvent) 
            {
                var nowTime = _dns.GetSystemUptimeMillis();
                try
                {
                    var changed = new List<DnsItem>();
                    // ExpirationTime is set once, ten minutes after the item is first seen, and is
                    // never extended; an expired item survives only if this pass finds it again.
                    // Example: for an item added at uptime 0, every pass from 600001 ms on marks
                    // it, and the first pass whose records lack it removes it.
                    foreach (var item in _items.Values.Where(x=>x.ExpirationTime < nowTime))
                    {
                        item.IsDeleted = true;
                    }

                    var records = _dns.GetRecords();
                    // Resolver records are taken and cleared, so each batch is merged once.
                    var extra = _resolver?.GetAndClearRecords() ?? new List<DnsCacheRecord>();

                    foreach (var r in records.Concat(extra))
                    {
                        var key = GetKey(r.Name, r.Addr);
                        if (_items.TryGetValue(key, out var item))
                        {
                            item.IsDeleted = false;
                        }
                        else
                        {
                            item = new DnsItem
                            {
                                Key = key,      
                                RuntimeId = ++_runtimeId,
                                Name = r.Name,
                                Address = r.Addr,
                                IsIpv6 = r.IsIpv6,
                                ExpirationTime = nowTime + (ulong)System.TimeSpan.FromMinutes(10).TotalMilliseconds,
                            };
                            
                            // The break ends the whole loop, so later records are not examined in
                            // this pass; existing items among them that were marked expired stay
                            // marked and are removed below.
                            if(_items.Count >= NameCountSafetyLimit)
                            {
                                break;
                            }

                            _items[key] = item;
                            changed.Add(item);
                        }
                    }

                    var itemsToRemove = _items.Values.Where(x => x.IsDeleted).ToList();

                    foreach (var item in itemsToRemove)
                    {
                        _items.Remove(item.Key);
                    }

                    if (itemsToRemove.Any()) 
                    {
                        Trace("del", itemsToRemove);
                        _eventArgs.Items = itemsToRemove;
                        DnsItemsRemoved?.Invoke(this, _eventArgs);
                    }

                    if(changed.Any()) 
                    {
                        Trace("add", changed);
                        _eventArgs.Items = changed;
                        DnsItemsAdded?.Invoke(this, _eventArgs);
                    }
                        
                    // Waits the minimum interval before the monitored lookups (0 returns at once);
                    // an exit during this wait ends the thread without them.
                    if (_exitEvent.WaitOne(_minRefreshInternval)) 
                    {
                        break;
                    }

                    foreach (var dns in _monitoredDomains) 
                    {
                        // The name match ignores case; a domain already present in any item is not
                        // looked up.
                        if (!_items.Values.Any(x => x.Name.Equals(dns, StringComparison.InvariantCultureIgnoreCase))) 
                        {
                            _logger.LogDebug("Resolve monitored dns: {dns}", dns);
                            // A name that fails skips only itself; later names are still looked up.
                            try
                            {
                                // The returned entry is discarded; only the lookup itself is made.
                                Dns.GetHostEntry(dns);
                            }
                            catch { }
                        }
                    }

                }
                catch (System.Exception e)
                {
                    // A failure in a pass is logged and the loop goes back to waiting, so the
                    // thread outlives errors.
                    _logger.LogDebug("Failed to get dns entries: {message}, type={type}", e.Message, e.GetType().Name);
                }
            }

            _logger.LogInformation("Exit: dns cache thread");
        }

        public int GetKey(string name, string addr) 
        {
            // Shifts the name hash into the upper 32 bits, adds the address hash and folds the
            // 64-bit sum back to an int; the name part is case-sensitive, and distinct pairs whose
            // keys coincide are treated as one item.
            return (((long)name.GetHashCode() << 32) +  addr.GetHashCode()).GetHashCode();
        }

        void Trace(string messsage, List<DnsItem> list) 
        {
        }
    }
}
