/*
 * Data types for the connection event log: one serializable record per connection event, a filter
 * naming which log, action and time spans to read, and the lists returned for such a request. Two
 * further types carry events onward: an update notification and a batch. All members are plain
 * fields or properties with no logic, and the data-contract types are serialized member by member.
 */
using NetLimiter.Extensions;
using NetLimiter.Service;
using NetLimiter.Service.AppList;
using NetLimiter.Service.Connections;
using NetLimiter.Service.Filters;
using NLInterop;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO.Compression;
using System.Net;
using System.ServiceProcess;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;

using NetLimiter.Service.Storage.Entities;

namespace NetLimiter.Service
{
    public class CnnEventLogUpdateEventArgs
    {
        public string Name { get; set; }
        public DateTime LastEventTime { get; set; }
        public List<CnnLogEvent> Events { get; set; }
        public bool Finished { get; set; }
    }

    [DataContract]
    [Serializable]
    public class CnnLogEvent
    {
        /// <summary>
        /// Remote and local endpoints with their ports, the remote host name and the time span of
        /// the connection.
        /// </summary>
        [DataMember]
        public IPAddress rAddr;
        [DataMember]
        public IPAddress lAddr;
        [DataMember]
        public string rAddrName;
        [DataMember]
        public ushort rPort;
        [DataMember]
        public ushort lPort;
        [DataMember]
        public DateTime startTime;
        [DataMember]
        public DateTime endTime;
        /// <summary>
        /// The application, rule and filter the event belongs to; rule and filter are each given
        /// both as a numeric id and as guid text.
        /// </summary>
        [DataMember]
        public AppId appId;
        [DataMember]
        public uint ruleId;
        [DataMember]
        public string ruleGuid;
        [DataMember]
        public uint filterId;
        [DataMember]
        public string filterGuid;
        [DataMember]
        public FwAction fwAction;
        [DataMember]
        public CnnEventType type;
        [DataMember]
        public DorviRix.Location remLocation;
        /// <summary>
        /// Data counters in each direction.
        /// </summary>
        [DataMember]
        public ulong dataIn;
        [DataMember]
        public ulong dataOut;
    }

    [DataContract]
    [Serializable]
    public class CnnLogEventFilter
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public CnnLogAction Action { get; set; }

        [DataMember]
        public DateTime Time { get; set; }

        [DataMember]
        public List<StatsTimeInterval> TimeInvervals;
    }

    [DataContract]
    [Serializable]
    public class CnnLogEventLists
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DateTime Time { get; set; }

        [DataMember]
        public DateTime LastEventTime { get; set; }

        [DataMember]
        public List<List<CnnLogEvent>> EventLists { get; set; }

        [DataMember]
        public List<CnnLogEvent> EventList { get; set; }
    }

    public class CnnLogEventBatch
    {
        /// <summary>
        /// Local time, not UTC as in the chart snapshot.
        /// </summary>
        public DateTime created = DateTime.Now;
        public int sent2ClientsCounter = 0;
        public List<CnnLogEvent> events;
    }
}
