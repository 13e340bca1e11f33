/*
 * Describes a wireless network. The base network data is passed up with the type fixed to WiFi,
 * and the only extra field records whether the network is ad hoc.
 */
using System;
using System.Runtime.Serialization;
using CoreLib.Services;


namespace NetLimiter.Service
{
    [DataContract]
    public class WiFiNetwork : Network
    {
        [DataMember]
        public bool IsAdHoc { get; set; }

        public WiFiNetwork(string systemId, UInt16 index, string ifcName, string cnnName, string mac, string routerMac, string wifiBssid, string wifiSsid, bool isAdHoc)
            : base(NetProvider.NetworkType.WiFi, systemId, index, ifcName, cnnName, mac, routerMac, wifiBssid, wifiSsid)
        {
            IsAdHoc = isAdHoc;
        }
    }
}
