/*
 * Holds the data shapes for traffic statistics: the filters a query uses to match applications, IP
 * ranges and domains, a summary of a statistics database, an import request, and a result value
 * with IPv4 and IPv6 row counts plus X and Y parts. Apart from the result value, each class is a
 * data contract whose public fields cross the service boundary as members.
 */
using System;
using System.Collections.Generic;
using CoreLib.Net;
using CoreLib.Services;
using System.Runtime.Serialization;
using NetLimiter.Client;
using NetLimiter.Service.Api;

namespace NetLimiter.Service
{
    public class StatsResultValue
    {
        public uint RowCountV4;
        public uint RowCountV6;

        /// <summary>
        /// Both parts are created with the object, so a new result never has a null X or Y.
        /// </summary>
        public StatsResultValueX X = new StatsResultValueX();
        public StatsResultValueY Y = new StatsResultValueY();
    }

    [DataContract]
    public class Stats2QueryApp
    {
        [DataMember]
        public string Path;
        [DataMember]
        public string Sid;
        [DataMember]
        public bool IsFragment;
        /// <summary>
        /// IsMatch starts true only for objects built in code. DataContractSerializer creates
        /// instances without running field initializers, so a message that omits this member yields
        /// false.
        /// </summary>
        [DataMember]
        public bool IsMatch = true;
    }

    [DataContract]
    public class Stats2QueryIpRange
    {
        [DataMember]
        public IPRange Range;
        [DataMember]
        public bool IsMatch = true;
    }

    [DataContract]
    public class Stats2QueryDomain
    {
        [DataMember]
        public string Domain;
        [DataMember]
        public bool IsFragment;
        [DataMember]
        public bool IsMatch = true;
    }

    /// <summary>
    /// Net Traffic Statistics Database info 
    /// </summary>
    [DataContract]
    public class Stats2DbInfo
    {
        [DataMember]
        public string Path;
        /// <summary>
        /// database file size in bytes
        /// </summary>
        [DataMember]
        public UInt64 FileSize;
        /// <summary>
        /// date of first stat
        /// </summary>
        [DataMember]
        public DateTime FirstData;
        /// <summary>
        /// date of last stat
        /// </summary>
        [DataMember]
        public DateTime LastData;
        /// <summary>
        /// date of first cnn
        /// </summary>
        [DataMember]
        public DateTime FirstCnn;
        /// <summary>
        /// date of last cnn
        /// </summary>
        [DataMember]
        public DateTime LastCnn;

        [DataMember]
        public List<Stats2DbApp> Apps;
    }

    [DataContract]
    public class Stats2ImportDB
    {
        [DataMember]
        public string Path;
        [DataMember]
        public string Filename;
        [DataMember]
        public bool IsNL4;
        [DataMember]
        public bool ImportTransfers;
        [DataMember]
        public bool ImportCnns;
    }
}
