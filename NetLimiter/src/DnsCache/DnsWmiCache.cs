/*
 * Mirrors the Windows DNS client cache, read through WMI, into a dictionary keyed by address, and
 * raises events when entries appear or disappear. Start launches a worker thread and optionally a
 * timer, while Refresh and the timer only signal an event. The worker thread runs every scan, so
 * the dictionary and pending lists are used by that thread alone, and handlers are invoked on it.
 * Each scan marks known entries ToDelete and sets those it sees again back to Active. It queues
 * new rows as added and renamed or vanished rows as removed. Stop sets the exit event and joins
 * the thread.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Management;
using System.Net;

namespace NetLimiter.DnsCache
{
    public class DnsWmiCache
    {
        static readonly ILogger<DnsWmiCache> _logger = Logging.LoggerFactory.CreateLogger<DnsWmiCache>();
        Thread _thread = null;
        /// <summary>
        /// Auto-reset, so several refresh requests arriving during one scan collapse into a single
        /// further scan.
        /// </summary>
        AutoResetEvent _refreshEvent = new AutoResetEvent(false);
        /// <summary>
        /// Manual-reset, so once set it stays set and both wait points in the loop see it; Start
        /// resets it for a restart.
        /// </summary>
        ManualResetEvent _exitEvent = new ManualResetEvent(false);

        ManagementScope _scope = new ManagementScope(@"\\.\ROOT\StandardCimv2");
        ObjectQuery _query = new ObjectQuery(@"SELECT * FROM MSFT_DNSClientCache");
        ManagementObjectSearcher _searcher = null;

        Timer _timer = null;

        /// <summary>
        /// One entry per address string; the same node objects are appended to the pending lists,
        /// which LinkedList allows only while a node belongs to no other list, hence each list is
        /// cleared after its event.
        /// </summary>
        Dictionary<string, LinkedListNode<DnsItem>> _items = new Dictionary<string, LinkedListNode<DnsItem>>();
        DnsEventArgs _eventArgs = new DnsEventArgs();

        LinkedList<DnsItem> _addedItems = new LinkedList<DnsItem>();
        LinkedList<DnsItem> _deletedItems = new LinkedList<DnsItem>();

        int _minRefreshInternval;

        /// <summary>
        /// Incremented before use, so ids start at 1 and every newly created or renamed entry gets
        /// a fresh one.
        /// </summary>
        ulong _runtimeId = 0;

        public event EventHandler<DnsEventArgs> DnsItemsAdded;
        public event EventHandler<DnsEventArgs> DnsItemsRemoved;

        public DnsWmiCache()
        {
        }

        void CreateSearcher()
        {
            _logger.LogDebug("Create dns searcher");
            try
            {
                // Rebuilding the searcher is how the thread retries after a failed query; the old
                // instance is disposed first.
                _searcher?.Dispose();
                _searcher = new ManagementObjectSearcher(_scope, _query);
            }
            catch(Exception ex)
            {
                _logger.LogError(ex, "Failed to create dns searcher");
            }
        }

        public void Start(TimeSpan? autoRefreshInterval = null, int minRefreshInternval = 0)
        {
            _logger.LogInformation("Starting dns cache");
            // Pre-signalling the refresh event makes the thread scan once as soon as it starts.
            _refreshEvent.Set();
            _exitEvent.Reset();
            _thread = new Thread(ThreadProc);
            _thread.Start();
            _minRefreshInternval = minRefreshInternval;
            if (autoRefreshInterval != null && autoRefreshInterval.Value.Ticks > 0)
            {
                // The timer callback runs on the thread pool and only sets the refresh event, so
                // the scan itself still happens on the worker thread.
                _timer = new Timer(OnRefreshTimer, null, autoRefreshInterval.Value, autoRefreshInterval.Value);
            }
        }

        public void Stop()
        {
            _logger.LogInformation("Stopping dns cache...");
            // The timer is disposed first so it stops requesting scans; Join then waits for any
            // scan in progress, including its event handlers.
            _timer?.Dispose();
            _timer = null;
            if (_thread != null)
            {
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

        private void OnRefreshTimer(object state)
        {
            Refresh();
        }

        private void ThreadProc()
        {
            _logger.LogInformation("Dns cache thread runnning");
            CreateSearcher();

            WaitHandle[] waitHandles = new WaitHandle[] { _exitEvent, _refreshEvent };

            // WaitAny returns the lowest index when several handles are set, so a pending exit
            // wins over a pending refresh.
            while (waitHandles[WaitHandle.WaitAny(waitHandles)] != _exitEvent)
            {
                // Every known entry starts as ToDelete; those the scan sees again are set back to
                // Active, and the rest are dropped below unless the scan failed.
                foreach (var item in _items.Values)
                {
                    item.Value.State = DnsItemState.ToDelete;
                }

                try
                {
                    // With no searcher, continue skips the deletion pass and the minimum wait, so
                    // nothing is dropped this round.
                    if (_searcher == null) continue;

                    // Each Get call runs the WMI query again and yields a fresh snapshot of the
                    // client cache.
                    foreach (ManagementObject mo in _searcher.Get())
                    {
                        ushort? type;
                        try
                        {
                            // A missing or differently typed property throws in the indexer or
                            // cast; such rows are skipped instead of failing the whole scan.
                            type = (ushort?)mo["Type"];
                            if (type == null) continue;
                        }
                        catch
                        {
                            continue;
                        }
                        // Only type 1 and type 0x1C rows are kept; 0x1C is the one flagged IsIpv6
                        // below.
                        if (type != 0x0001 && type != 0x001C) continue;

                        LinkedListNode<DnsItem> item = null;
                        string address = null;
                        string name = null;
                        try
                        {
                            address = (string)mo["Data"];
                            name = (string)mo["Entry"];
                            if (address == null || name == null) continue;
                        }
                        catch
                        {
                            continue;
                        }

                        if (_items.TryGetValue(address, out item))
                        {
                            // A New entry was created earlier in this same scan, so a second row
                            // for that address is ignored and the first name seen wins.
                            if (item.Value.State == DnsItemState.New) continue;
                            if (item.Value.Name != name)
                            {
                                item.Value.State = DnsItemState.Deleted;
                                _deletedItems.AddLast(item);
                                item = null;
                            }
                            else item.Value.State = DnsItemState.Active;
                        }

                        if (item == null)
                        {
                            item = new LinkedListNode<DnsItem>(
                                new DnsItem()
                                {
                                    RuntimeId = ++_runtimeId,
                                    State = DnsItemState.New,
                                    Name = name,
                                    Address = address,
                                    IsIpv6 = type == 0x1C
                                }
                                );
                            _items[address] = item;
                            _addedItems.AddLast(item);
                        }
                    }
                }
                catch(Exception ex)
                {
                    _logger.LogDebug("Failed to get dns entries: {message}, type={type}", ex.Message, ex.GetType().Name);
                    CreateSearcher();
                    // A failed scan drops no entry: those it did not reach stay.
                    foreach (var item in _items.Values.Where(x => x.Value.State == DnsItemState.ToDelete))
                        item.Value.State = DnsItemState.Active;
                }

                // Entries still ToDelete were not returned by this scan.
                foreach(var item in _items.Values.Where(x=>x.Value.State == DnsItemState.ToDelete))
                {
                    _deletedItems.AddLast(item);
                }

                foreach(var item in _deletedItems)
                {
                    // Renamed entries are already Deleted and their key now holds the replacement,
                    // so removing by address here would drop the new entry.
                    if (item.State == DnsItemState.ToDelete)
                    {
                        _items.Remove(item.Address);
                        item.State = DnsItemState.Deleted;
                    }
                }

                // Removals go out before additions, so for a renamed address listeners see the old
                // mapping leave before the new one arrives.
                if (_deletedItems.Any())
                {
                    // The same args object is reused, so listeners must copy anything they keep.
                    _eventArgs.Items = _deletedItems.ToList();
                    DnsItemsRemoved?.Invoke(this, _eventArgs);
                    _deletedItems.Clear();
                }

                if (_addedItems.Any())
                {
                    _eventArgs.Items = _addedItems.ToList();
                    DnsItemsAdded?.Invoke(this, _eventArgs);
                    _addedItems.Clear();
                }

                // refresh interval
                if(_exitEvent.WaitOne(_minRefreshInternval))
                {
                    break;
                }
            }
            _logger.LogInformation("Dns cache thread leaving");
        }

        /// <summary>
        /// Writes each object's properties, with name, value and runtime type, to the console,
        /// preceded by a separator line.
        /// </summary>
        void Trace(ManagementObjectCollection coll)
        {
            foreach(var obj in coll)
            {
                Console.WriteLine("--------------------------------------------");
                foreach(PropertyData data in obj.Properties)
                {
                    Console.WriteLine($"{data.Name} = {data.Value} [{data.Value?.GetType().Name}]");
                }
            }
        }
    }
}
