using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Runtime.InteropServices;

namespace NLInterop
{
    /// <summary>
    /// Reads the host name and address pairs of the Windows DNS client cache (dnsapi). Where that
    /// API is absent, GetRecords gives no records.
    /// </summary>
    public class DnsWin32CacheHelper
    {
        const ushort DnsTypeA = 1, DnsTypeAAAA = 28;
        const int DnsQueryNoWireQuery = 0x10, DnsFreeFlat = 0, DnsFreeRecordList = 1;

        [DllImport("dnsapi.dll")]
        static extern bool DnsGetCacheDataTable(out IntPtr table);

        [DllImport("dnsapi.dll", EntryPoint = "DnsQuery_W", CharSet = CharSet.Unicode)]
        static extern int DnsQuery(string name, ushort type, int options, IntPtr extra, out IntPtr records, IntPtr reserved);

        [DllImport("dnsapi.dll")]
        static extern void DnsFree(IntPtr data, int freeType);

        [DllImport("dnsapi.dll")]
        static extern void DnsRecordListFree(IntPtr records, int freeType);

        /// <summary>
        /// Milliseconds of the monotonic system clock.
        /// </summary>
        public ulong GetSystemUptimeMillis()
        {
            return (ulong)(Stopwatch.GetTimestamp() / (double)Stopwatch.Frequency * 1000);
        }

        /// <summary>
        /// Each A or AAAA name of the cache table is read back from the cache only (no wire query).
        /// </summary>
        public List<DnsCacheRecord> GetRecords()
        {
            var ret = new List<DnsCacheRecord>();
            IntPtr entry;
            try
            {
                if (!DnsGetCacheDataTable(out entry))
                    return ret;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return ret;
            }

            // DNS_CACHE_ENTRY: pNext, pszName, wType, ...
            while (entry != IntPtr.Zero)
            {
                var next = Marshal.ReadIntPtr(entry);
                var namePtr = Marshal.ReadIntPtr(entry, IntPtr.Size);
                var type = (ushort)Marshal.ReadInt16(entry, 2 * IntPtr.Size);
                if (namePtr != IntPtr.Zero && (type == DnsTypeA || type == DnsTypeAAAA)
                    && DnsQuery(Marshal.PtrToStringUni(namePtr), type, DnsQueryNoWireQuery, IntPtr.Zero, out var records, IntPtr.Zero) == 0)
                {
                    ReadRecords(records, ret);
                    DnsRecordListFree(records, DnsFreeRecordList);
                }
                DnsFree(namePtr, DnsFreeFlat);
                DnsFree(entry, DnsFreeFlat);
                entry = next;
            }
            return ret;
        }

        /// <summary>
        /// DNS_RECORD: pNext, pName, wType, wDataLength, Flags, dwTtl, dwReserved, then the address.
        /// </summary>
        static void ReadRecords(IntPtr record, List<DnsCacheRecord> list)
        {
            for (; record != IntPtr.Zero; record = Marshal.ReadIntPtr(record))
            {
                var type = (ushort)Marshal.ReadInt16(record, 2 * IntPtr.Size);
                if (type != DnsTypeA && type != DnsTypeAAAA)
                    continue;

                var addr = new byte[type == DnsTypeA ? 4 : 16];
                Marshal.Copy(record + 2 * IntPtr.Size + 16, addr, 0, addr.Length);
                list.Add(new DnsCacheRecord
                {
                    Name = Marshal.PtrToStringUni(Marshal.ReadIntPtr(record, IntPtr.Size)),
                    Addr = new IPAddress(addr).ToString(),
                    IsIpv6 = type == DnsTypeAAAA,
                    Ttl = Marshal.ReadInt32(record, 2 * IntPtr.Size + 8)
                });
            }
        }
    }
}
