/*
 * Serializable chart snapshot: at one UTC time, the incoming and outgoing data totals of each
 * application.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Timers;

using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Collections.Concurrent;

namespace NetLimiter.Service
{
    [DataContract]
    [Serializable]
    public class ChartAppCutItem
    {
        [DataMember]
        public AppId AppId { get; set; }
              
        [DataMember]
        public ulong DataIn { get; set; }

        [DataMember]
        public ulong DataOut { get; set; }
    }

    [DataContract]
    [Serializable]
    public class ChartAppCutData
    {
        [DataMember]
        public DateTime UtcTime { get; set; }

        /// <summary>
        /// Left null by the constructor; callers assign the list.
        /// </summary>
        [DataMember]
        public List<ChartAppCutItem> Items;

        public ChartAppCutData()
        {}
    }
}
