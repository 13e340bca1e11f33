/*
 * Finds existing filters whose conditions exactly match a set of connection criteria, and builds a
 * new filter from the same criteria. Each of the eight nullable properties that is non-null counts
 * as one criterion. Search keeps only filters with one matching function per criterion and no
 * other functions. Create adds one function per criterion and joins the pieces into a display
 * name.
 */
using System.Collections.Generic;
using System.Linq;
using NetLimiter.Service;
using NetLimiter;
using CoreLib.Net;

namespace NLClientApp.Core
{
    public class FilterSearcher
    {
        /// <summary>
        /// Number of properties currently non-null; Search compares it with each filter's function
        /// count.
        /// </summary>
        private int _valueCnt;

        private string _path = null;
        /// <summary>
        /// Each setter follows this pattern: decrement if the old value was set, increment if the
        /// new one is, so replacing 80 with 443 leaves the count unchanged and setting null lowers
        /// it.
        /// </summary>
        public string Path { get => _path; set { if (_path != null) _valueCnt--; _path = value; if (_path != null) _valueCnt++; } }
        private AppId _appId = null;
        public AppId AppId { get => _appId; set { if (_appId != null) _valueCnt--; _appId = value; if (_appId != null) _valueCnt++; } }

        private IPAddress _localAddress = null;
        public IPAddress LocalAddress { get => _localAddress; set { if (_localAddress != null) _valueCnt--; _localAddress = value; if (_localAddress != null) _valueCnt++; } }

        private IPAddress _remoteAddress = null;
        public IPAddress RemoteAddress { get => _remoteAddress; set { if (_remoteAddress != null) _valueCnt--; _remoteAddress = value; if (_remoteAddress != null) _valueCnt++; } }

        private ushort? _localPort = null;
        public ushort? LocalPort { get => _localPort; set { if (_localPort != null) _valueCnt--; _localPort = value; if (_localPort != null) _valueCnt++; } }

        private ushort? _remotePort = null;
        public ushort? RemotePort { get => _remotePort; set { if (_remotePort != null) _valueCnt--; _remotePort = value; if (_remotePort != null) _valueCnt++; } }

        private ulong? _processId = null;
        public ulong? ProcessId { get => _processId; set { if (_processId != null) _valueCnt--; _processId = value; if (_processId != null) _valueCnt++; } }

        private ushort? _ipProtocol = null;
        public ushort? IpProtocol { get => _ipProtocol; set { if (_ipProtocol != null) _valueCnt--; _ipProtocol = value; if (_ipProtocol != null) _valueCnt++; } }

        /// <summary>
        /// Yields results lazily, so the criteria are read while the result is enumerated, not when
        /// Search is called.
        /// </summary>
        public IEnumerable<Filter> Search(IEnumerable<Filter> flts)
        {
            foreach (var c in flts)
            {
                // Each criterion needs its own function type, so an equal count means a filter
                // with any extra condition is skipped; with no criteria set, only filters without
                // functions pass.
                if (c.Functions.Count != _valueCnt) continue;

                // Paths compare case-insensitively, and the function must have IsMatch true and
                // hold exactly one path.
                if (_path != null && !(c.Functions.Where(fn => fn is FFPathEqual && fn.IsMatch).Cast<FFPathEqual>().Where(fn => fn.Values.Count == 1 && string.Compare(fn.Values[0].Path, _path, true) == 0).Any())) continue;
                if (_appId != null && !(c.Functions.Where(fn => fn is FFAppIdEqual && fn.IsMatch).Cast<FFAppIdEqual>().Where(fn => fn.Values.Count == 1 && fn.Values[0].Equals(_appId)).Any())) continue;
                
                // A port criterion matches only a single-value range, e.g. 80–80 for port 80; a
                // range 80–90 does not count.
                if (_localPort != null && !(c.Functions.Where(fn => fn is FFLocalPortInRange && fn.IsMatch).Cast<FFLocalPortInRange>().Where(fn => fn.Values.Count == 1 && fn.Values[0].Start == fn.Values[0].End && fn.Values[0].End == _localPort).Any())) continue;
                if (_remotePort != null && !(c.Functions.Where(fn => fn is FFRemotePortInRange && fn.IsMatch).Cast<FFRemotePortInRange>().Where(fn => fn.Values.Count == 1 && fn.Values[0].Start == fn.Values[0].End && fn.Values[0].End == _remotePort).Any())) continue;
                // Addresses likewise need a single range whose start equals its end and the
                // criterion.
                if (_localAddress != null && !(c.Functions.Where(fn => fn is FFLocalAddressInRange && fn.IsMatch).Cast<FFLocalAddressInRange>().Where(fn => fn.Values.Count == 1 && fn.Values[0].Range.Start == fn.Values[0].Range.End && fn.Values[0].Range.End == _localAddress).Any())) continue;
                if (_remoteAddress != null && !(c.Functions.Where(fn => fn is FFRemoteAddressInRange && fn.IsMatch).Cast<FFRemoteAddressInRange>().Where(fn => fn.Values.Count == 1 && fn.Values[0].Range.Start == fn.Values[0].Range.End && fn.Values[0].Range.End == _remoteAddress).Any())) continue;

                if (_processId != null && !(c.Functions.Where(fn => fn is FFProcessIdEqual && fn.IsMatch).Cast<FFProcessIdEqual>().Where(fn => fn.Values.Count == 1 && fn.Values[0] == _processId).Any())) continue;

                if (_ipProtocol != null && !(c.Functions.Where(fn => fn is FFProtocolEqual && fn.IsMatch).Cast<FFProtocolEqual>().Where(fn => fn.Values.Count == 1 && fn.Values[0] == _ipProtocol).Any())) continue;

                yield return c;
            }
        }

        /// <summary>
        /// Builds a filter with one function per set criterion, in the order path, app id, process
        /// id, local address and port, remote address and port, protocol, and names it from the
        /// same pieces.
        /// </summary>
        public Filter Create()
        {
            string name = "";
            Filter f = new Filter("");

            if (Path != null)
            {
                f.Functions.Add(new FFPathEqual(Path));
                name += FilterExtensions.CreateFilterNameFromPath(Path);
            }

            if (AppId != null)
            {
                f.Functions.Add(new FFAppIdEqual(AppId));
                // The app id adds this literal token to the name rather than the id's own text.
                name += "{appid_name}";
            }

            if (ProcessId != null)
            {
                f.Functions.Add(new FFProcessIdEqual(ProcessId.Value));
                // No separator comes before the process id, so with only ProcessId 42 and
                // RemotePort 443 set the name is "Pid 42:443".
                name += "Pid " + ProcessId.ToString();
            }

            if (LocalAddress != null)
            {
                f.Functions.Add(new FFLocalAddressInRange(new IPRangeFilterValue(LocalAddress)));
                name += "-" + LocalAddress;
            }

            if (LocalPort != null)
            {
                f.Functions.Add(new FFLocalPortInRange(new PortRangeFilterValue(LocalPort.Value)));
                name += ":" + LocalPort.ToString();
            }

            if (RemoteAddress != null)
            {
                f.Functions.Add(new FFRemoteAddressInRange(new IPRangeFilterValue(RemoteAddress)));
                name += "-" + RemoteAddress;
            }

            if (RemotePort != null)
            {
                f.Functions.Add(new FFRemotePortInRange(new PortRangeFilterValue(RemotePort.Value)));
                name += ":" + RemotePort.ToString();
            }

            if (_ipProtocol != null)
            {
                f.Functions.Add(new FFProtocolEqual(_ipProtocol.Value));
                // The protocol appears in the name by its looked-up name, not its number.
                name += ":" + IpProtocolName.GetName(_ipProtocol.Value).Name;
            }

            f.Name = name;
            return f;
        }
    }
}
