/*
 * Polls a list of DNS servers for A records of the monitored domains on a background task and
 * signals the owner when answers arrive. Each pass of Worker queries every server in parallel for
 * a snapshot of the domains and waits for all of them. It then publishes any records and raises
 * Resolved, and sleeps on a backoff schedule or until AddDomain triggers Refresh.
 * GetAndClearRecords hands the latest batch to the caller and empties it. A lock on the instance
 * guards the domain list, the published batch and the per-pass record list; StopAsync cancels the
 * token and awaits the worker.
 */
using DnsClient;
using DnsClient.Protocol;
using Microsoft.Extensions.Logging;
using NLInterop;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NetLimiter.DnsCache
{
    /// <summary>
    /// Queries the servers of the appSettings key "DnsResolverServers" (comma separated; fixed
    /// public resolvers when absent) for the monitored domains and hands results to the cache
    /// through Resolved.
    /// </summary>
    class DnsResolver
    {
        static readonly ILogger<DnsResolver> _logger = Logging.LoggerFactory.CreateLogger<DnsResolver>();

        public event EventHandler Resolved;
        /// <summary>
        /// One Resolver per server, each queried on every pass.
        /// </summary>
        List<IResolver> _resolvers;
        List<string> _domains = new List<string>();
        List<DnsCacheRecord> _records = new List<DnsCacheRecord>();


        Task _workerTask;
        CancellationTokenSource _cts;
        /// <summary>
        /// Refresh completes it to cut the worker's sleep short; the worker replaces it after each
        /// use, so it signals once per wait.
        /// </summary>
        TaskCompletionSource<bool> _tcs = new TaskCompletionSource<bool>();

        public DnsResolver() 
        {
            var servers = ConfigurationManager.AppSettings["DnsResolverServers"];
            if (!string.IsNullOrEmpty(servers))
            {
                // Each comma-separated entry is trimmed and parsed as an IP address; an entry that
                // can't be parsed throws here, and the owning cache logs that and runs without a
                // resolver.
                _resolvers = servers.Split(',').Select(x => (IResolver)new Resolver(x.Trim())).ToList();
                return;
            }
            _resolvers = new List<IResolver>
            {
                new Resolver("8.8.8.8"),
                new Resolver("8.8.4.4"),
                new Resolver("1.1.1.1"),
                new Resolver("1.0.0.1"),
                new Resolver("9.9.9.9"),
                new Resolver("149.112.112.112"),
                new Resolver("208.67.222.222"),
                new Resolver("208.67.220.220"),
            };
        }

        public List<NLInterop.DnsCacheRecord> GetAndClearRecords() 
        {
            lock (this)
            {
                // Copies and then clears under the lock, so a record arriving concurrently lands
                // either in this batch or in a later one.
                var ret = _records.ToList();
                _records.Clear();
                return ret;
            }
        }

        public void Start() 
        {
            _logger.LogInformation("Starting dns resolver");
            _cts = new CancellationTokenSource();
            // Worker blocks its thread-pool thread for the life of the resolver.
            _workerTask = Task.Run(Worker);
        }

        public async Task StopAsync()
        {
            _logger.LogInformation("Stopping dns resolver...");
            if (_workerTask != null) 
            {
                try
                {                    
                    _cts.Cancel();
                    // The worker swallows its own cancellation, so this await normally completes;
                    // any exception is ignored here too.
                    await _workerTask.ConfigureAwait(false);
                }
                catch { }
            }
            _logger.LogInformation("Dns resolver stopped");
        }

        public void AddDomain(string domain)
        {
            lock (this)
            {
                // Duplicates are detected ignoring case; only a new domain triggers an immediate
                // pass.
                if(!_domains.Contains(domain, StringComparer.InvariantCultureIgnoreCase)) 
                {
                    _domains.Add(domain);
                    Refresh();
                }
            }
        }

        public void Refresh() 
        {
            // TrySetResult makes repeated calls harmless until the worker renews the source.
            _tcs.TrySetResult(true);
        }

        Task Worker() 
        {
            _logger.LogInformation("Start: dns resolver thread");

            var workers = new Task[_resolvers.Count];
            // Delays in milliseconds before the next pass while answers keep coming, growing from
            // 1 s to 60 s.
            var waitTimes = new int[] { 1000, 2000, 3000, 5000, 5000, 10000, 10000, 15000, 15000, 20000, 20000, 20000, 30000, 30000, 30000, 30000, 60000, 60000, 60000, 60000, 60000 };
            var counter = 0;

            try
            {                
                while (true)
                {
                    var records = new List<DnsCacheRecord>();
                    List<string> domains;
                    lock (this)
                    {
                        // A snapshot, so AddDomain can change the list while the servers are
                        // queried.
                        domains = _domains.ToList();
                    }

                    for (int i = 0; i < _resolvers.Count; i++) 
                    {
                        // The callback can run for several servers at once, hence the lock;
                        // answers from every server for the same domain are all kept.
                        workers[i] = _resolvers[i].Resolve(domains, _cts.Token, (record) => 
                        {
                            if(record != null) 
                            {
                                lock (this)
                                {
                                    records.Add(record);
                                }
                            }
                        });                        
                    }

                    bool done;
                    do {
                        try
                        {
                            // Checks every 2 s until all servers finish; a cancellation or a
                            // faulted query throws and ends the wait.
                            done = Task.WaitAll(workers, 2000, _cts.Token);
                        }
                        catch
                        {
                            done = true;
                        }
                    }
                    while(!done);

                    if (records.Any()) 
                    {
                        lock (this)
                        {
                            // Replaces any batch that GetAndClearRecords has not yet taken.
                            _records = records;
                        }
                        Resolved?.Invoke(this, EventArgs.Empty);
                    }

                    int waitTime;

                    // With no domains, a waitTime of -1 sleeps until Refresh; a pass with domains
                    // but no answers retries after 5 s and restarts the backoff.
                    if (domains.Any()) 
                    {
                        if (!records.Any())
                        {
                            counter = 0;
                            waitTime = 5000;
                        }
                        else
                        {
                            // Example: successive passes with answers wait 1000, 2000, 3000 and
                            // 5000 ms, and so on.
                            waitTime = waitTimes[counter++];
                        }
                    }
                    else
                    {
                        waitTime = -1;
                    }

                    // True when Refresh fired, which renews the source and restarts the backoff;
                    // cancellation throws out to the outer catch and ends the worker.
                    if (_tcs.Task.Wait(waitTime, _cts.Token)) 
                    {
                        _tcs = new TaskCompletionSource<bool>();
                        counter = 0;
                    }

                    // After the last entry (index 20, 60000 ms) counter is 21, so it jumps back to
                    // 8 and the schedule goes on at 15000, 15000, 20000 ms up to 60000 again.
                    if (counter == waitTimes.Length)
                    {
                        counter = 8;
                    }
                }
            }
            catch { }

            _logger.LogInformation("Exit: dns resolver thread");
            return Task.CompletedTask;
        }

        interface IResolver
        {
            Task Resolve(IEnumerable<string> domains, CancellationToken token, Action<NLInterop.DnsCacheRecord> callback);
        }



        class Resolver : IResolver
        {
            LookupClient _client;

            public Resolver(string address)
            {
                // Each client is bound to a single server address.
                _client = new LookupClient(new LookupClientOptions(System.Net.IPAddress.Parse(address)));
            }

            public async Task Resolve(IEnumerable<string> domains, CancellationToken token, Action<NLInterop.DnsCacheRecord> callback)
            {
                foreach (var domain in domains)
                {
                    try
                    {
                        // Only A records are requested, so every record produced is IPv4.
                        var result = await _client.QueryAsync(domain, QueryType.A, QueryClass.IN, token);
                        if (result.HasError)
                        {
                            // A failing domain, by error answer or by exception, skips only
                            // itself; later domains are still asked.
                            continue;
                        }

                        foreach (var answer in result.Answers) 
                        {
                            if (answer is ARecord ip) 
                            {
                                // The name recorded is the queried domain, not the owner of the
                                // answer, so an address reached through an alias is still filed
                                // under the monitored domain.
                                callback?.Invoke(new NLInterop.DnsCacheRecord {
                                    Addr = ip.Address.ToString(),
                                    Name = domain,
                                    IsIpv6 = false,
                                    Ttl = ip.TimeToLive
                                });
                            }
                        }
                    }
                    catch { }
                }
            }
        }
    }
}
