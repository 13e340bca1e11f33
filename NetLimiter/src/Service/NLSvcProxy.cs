/*
 * Forwards every INLService call to the object returned by Svc, and every INLServiceCallback
 * notification to the object returned by Callback, so one instance can stand on both sides of the
 * service connection. The subclass also supplies Proxy<T>, which selected values pass through on
 * the way in or out: filter, network and rule lists, licenses, filter and rule results, and
 * several callback payloads. All other members pass their arguments and results across unchanged.
 * Svc and Callback are read again on every call, so a subclass may return a different target each
 * time.
 */
using NLInterop;
using NetLimiter.Service.ServiceImplementation;
using System;
using System.Collections.Generic;
using System.Net;
using NetLimiter.Service.Api;

namespace NetLimiter.Service
{
    abstract class NLSvcProxy :  INLService, INLServiceCallback
    {
        /// <summary>
        /// Target of all INLService members; it is read on each call and not cached here.
        /// </summary>
        public abstract INLService Svc { get; }
        /// <summary>
        /// Target of the callback members only; the INLService members never read it.
        /// </summary>
        public abstract INLServiceCallback Callback { get; }

        /// <summary>
        /// T is inferred from the argument, so the result keeps the argument's static type and can
        /// be returned directly. That type can be a whole list or a single object. Which members
        /// route through Proxy is fixed in this class, so a new member that carries a filter or
        /// license needs its own explicit Proxy call to match its neighbours.
        /// </summary>
        public abstract T Proxy<T>(T obj);

        #region INLService Members

        #region API methods!
      

        public List<Filter> Filters
        {
            get
            {
                // The whole List<Filter> goes to Proxy as one value, so any per-item handling is
                // left to the subclass's Proxy.
                return Proxy(Svc.Filters);
            }
        }

        public List<AppInfo> Apps
        {
            get
            {
                // Unlike Filters, the application list is returned exactly as Svc gives it,
                // without Proxy.
                return Svc.Apps;
            }
        }

        public bool UseTcpBinding
        {
            get => Svc.UseTcpBinding;
            set => Svc.UseTcpBinding = value;
        }

        public string TcpAddress
        {
            get => Svc.TcpAddress;
            set => Svc.TcpAddress = value;
        }

        public ushort TcpPort
        {
            get => Svc.TcpPort;
            set => Svc.TcpPort = value;
        }

        public bool UseNpBinding
        {
            get => Svc.UseNpBinding;
            set => Svc.UseNpBinding = value;
        }

        public string Ip2LocFolderName => Svc.Ip2LocFolderName;
        public string SettingsFolderName => Svc.SettingsFolderName;
        public string SettingsFileName => Svc.SettingsFileName;

        public string StatsFolderName
        {
            get => Svc.StatsFolderName;
            set => Svc.StatsFolderName = value;
        }

        public int StatsUpdateTime
        {
            get => Svc.StatsUpdateTime;
            set => Svc.StatsUpdateTime = value;
        }

        public bool IsStatsEnabled
        {
            get => Svc.IsStatsEnabled;
            set => Svc.IsStatsEnabled = value;
        }


        /// <summary>
        /// Unlike the other members, this one is virtual, so a subclass can add its own steps
        /// around opening; the ServiceInfo is not passed through Proxy.
        /// </summary>
        public virtual ServiceInfo Open()
        {
            return Svc.Open();
        }

        public Filter AddFilter(Filter flt)
        {
            // Proxy runs twice: first on the outgoing filter before Svc sees it, then on the
            // filter Svc returns, so both directions get the same treatment.
            return Proxy(Svc.AddFilter(Proxy(flt)));
        }

        public FilterUpdateInfo UpdateFilter(Filter flt)
        {
            // Same two-way wrapping as AddFilter, but the result is a FilterUpdateInfo, so the
            // second Proxy call is made with that type.
            return Proxy(Svc.UpdateFilter(Proxy(flt)));
        }

        public void RemoveFilter(string fltId)
        {
            Svc.RemoveFilter(fltId);
        }

        public void RemoveFilterDeep(string zoneId)
        {
            Svc.RemoveFilterDeep(zoneId);
        }

        /// <summary>
        /// hdr is passed by ref, so any change Svc makes to the header is visible to the caller
        /// after the call.
        /// </summary>
        public byte[] GetNodeData(ref NodeDataHdr hdr)
        {
            return Svc.GetNodeData(ref hdr);
        }



        #region Stats

        public StatsDbFileInfo StatsGetDbFileInfo()
        {
            return Svc.StatsGetDbFileInfo();
        }

        public StatsResultList StatsQuery(StatsQuery query)
        {
            return Svc.StatsQuery(query);
        }

        public StatsResultList StatsGetQueryResults(string queryName)
        {
            return Svc.StatsGetQueryResults(queryName);
        }

        public void StatsStopQuery(string queryName)
        {
            Svc.StatsStopQuery(queryName);

        }

        public List<string> GetStatsApps()
        {
            return Svc.GetStatsApps();
        }

        public DateTime GetStatsFirstRecordTime()
        {
            return Svc.GetStatsFirstRecordTime();
        }

        public bool StatsDeleteData(List<string> appList)
        {
            return Svc.StatsDeleteData(appList);
        }

        public bool StatsEnableCompression(bool enableCompression)
        {
            return Svc.StatsEnableCompression(enableCompression);
        }

        public bool StatsDeleteDatabase()
        {
            return Svc.StatsDeleteDatabase();
        }

        public bool StatsMergeData(List<string> appList, string mergeApp)
        {
            return Svc.StatsMergeData(appList, mergeApp);
        }

        public bool StatsCompactData(DateTime start, DateTime end, uint interval)
        {
            return Svc.StatsCompactData(start, end, interval);
        }

        /// <summary>
        /// The null default is forwarded as is, leaving Svc to decide what a missing path means.
        /// </summary>
        public bool StatsIntegrityCheck(string alternateDbPath = null)
        {
            return Svc.StatsIntegrityCheck(alternateDbPath);
        }

        public bool StatsRepairData(StatsBadRowsListInfo badDataSegments)
        {
            return Svc.StatsRepairData(badDataSegments);
        }

        public bool ChangeStatsDataLocation(string newLocation, bool moveFiles)
        {
            return Svc.ChangeStatsDataLocation(newLocation, moveFiles);
        }
        #endregion

        public string InstallIp2LocDB(string path)
        {
            return Svc.InstallIp2LocDB(path);
        }

        public DorviRix.Ip2LocVersion GetIp2LocVersion()
        {
            return Svc.GetIp2LocVersion();
        }

        public DorviRix.Location GetIpLocation(IPAddress ip)
        {
            return Svc.GetIpLocation(ip);
        }

        #region FirewallRequests

        public bool RemoveApp(AppId appId)
        {
            return Svc.RemoveApp(appId);
        }

        public void ReplyFirewallRequest(ulong fwrId, FwRequestReply reply)
        {
            Svc.ReplyFirewallRequest(fwrId, reply);

        }

        public void ApproveNetwork(string ntwId)
        {
            Svc.ApproveNetwork(ntwId);

        }

        public List<FirewallRequest> FirewallRequests
        {
            get
            {
                return Svc.FirewallRequests;
            }
        }


        #endregion

        #region Networks

        public List<Network> Networks
        {
            get
            {
                // Networks are proxied on the way out; UpdateNetwork below proxies only the
                // network Svc returns, not the one passed in.
                return Proxy(Svc.Networks);
            }
        }

        public void RemoveNetwork(string ntwId)
        {
            Svc.RemoveNetwork(ntwId);
        }



        #region UpdateNetwork
        public Network UpdateNetwork(Network network)
        {
            return Proxy(Svc.UpdateNetwork(network));
        }

        #endregion

        #endregion
        #region Rules

        public Rule AddRule(string filterId, Rule rule)
        {
            // Only the rule returned by Svc passes through Proxy; the incoming rule is forwarded
            // unchanged, unlike the filter in AddFilter.
            return Proxy(Svc.AddRule(filterId, rule));
        }

        public RuleUpdateInfo UpdateRule(Rule rule)
        {
            return Proxy(Svc.UpdateRule(rule));
        }

        public void RemoveRule(string ruleId)
        {
            Svc.RemoveRule(ruleId);
        }

        #endregion
        #endregion

        #endregion

        #region INLServiceCallback Members
        /// <summary>
        /// Callback members mirror the service members: the filter payload is proxied before it
        /// reaches Callback.
        /// </summary>
        public void OnFilterAdded(Filter filter)
        {
            Callback.OnFilterAdded(Proxy(filter));
        }

        public void OnFilterRemoved(string fltId)
        {
            Callback.OnFilterRemoved(fltId);
        }

        public void OnFilterUpdated(FilterUpdateInfo info)
        {
            Callback.OnFilterUpdated(Proxy(info));
        }

        public void OnNotification(NLServiceNotificationType type)
        {
            Callback.OnNotification(type);
        }

        public void OnAppAdded(AppInfo info)
        {
            // App and rule notifications pass their payloads through unchanged, while filter,
            // license, stats and connection-log payloads go through Proxy.
            Callback.OnAppAdded(info);
        }

        public void OnAppRemoved(AppId appId)
        {
            Callback.OnAppRemoved(appId);
        }


        public void OnRuleAdded(Rule rule)
        {
            Callback.OnRuleAdded(rule);
        }


        public void OnRuleRemoved(string ruleId)
        {
            Callback.OnRuleRemoved(ruleId);
        }


        public void OnRuleUpdated(RuleUpdateInfo info)
        {
            Callback.OnRuleUpdated(info);
        }

        public void OnCnnEventLogUpdate(CnnEventLogUpdateEventArgs args)
        {
            // Connection-log updates are proxied like the filter notifications.
            Callback.OnCnnEventLogUpdate(Proxy(args));
        }


        public List<Rule> Rules
        {
            get
            {
                // This is an INLService property placed among the callback members; like Filters,
                // the whole rule list goes through Proxy.
                return Proxy(Svc.Rules);
            }
        }

        public void OnOptionsChange(OptionsChangeType type, object value)
        {
            Callback.OnOptionsChange(type, value);
        }

        public bool IsFwEnabled
        {
            get => Svc.IsFwEnabled;
            set => Svc.IsFwEnabled = value;
        }

        public bool IsLimiterEnabled
        {
            get => Svc.IsLimiterEnabled;
            set => Svc.IsLimiterEnabled = value;
        }

        public bool IsPriorityEnabled
        {
            get => Svc.IsPriorityEnabled;
            set => Svc.IsPriorityEnabled = value;
        }

        public void SetDefaultFwAction(FwAction fwaIn, FwAction fwaOut)
        {
            Svc.SetDefaultFwAction(fwaIn, fwaOut);
        }

        public void GetDefaultFwAction(out FwAction fwaIn, out FwAction fwaOut)
        {
            // Both out parameters are assigned by the forwarded call, which meets the C# rule that
            // they must be set before return.
            Svc.GetDefaultFwAction(out fwaIn, out fwaOut);
        }

        public NLLicense License
        {
            get
            {
                // The license is proxied on every read, as are the licenses returned by
                // SetRegistrationData and RemoveRegistrationData below.
                return Proxy(Svc.License);
            }
        }


        public void ResetNodeTotals(ulong nodeId)
        {
            Svc.ResetNodeTotals(nodeId);
        }

        /// <summary>
        /// A null dir is forwarded as null; this class applies no default direction of its own.
        /// </summary>
        public ChartData GetChart(ulong nodeId, NLFlowDir? dir = null)
        {
            return Svc.GetChart(nodeId, dir);
        }



        public IEnumerable<Api.AccessTableRow> GetAccessTable()
        {
            return Svc.GetAccessTable();
        }

        public void SetAccessTable(IEnumerable<Api.AccessTableRow> table)
        {
            Svc.SetAccessTable(table);
        }

        public string ResolveIdentity(string userOrGroupName)
        {
            return Svc.ResolveIdentity(userOrGroupName);
        }

        public string LocalhostFootprint
        {
            get
            {
                return Svc.LocalhostFootprint;
            }
        }

        public void RestartCommunication()
        {
            Svc.RestartCommunication();
        }

        public NLLicense SetRegistrationData(string regName, string regCode)
        {
            return Proxy(Svc.SetRegistrationData(regName, regCode));
        }

        public NLLicense RemoveRegistrationData()
        {
            return Proxy(Svc.RemoveRegistrationData());
        }

        public void OnLicenseChange(NLLicense license)
        {
            Callback.OnLicenseChange(Proxy(license));
        }

        public void OnStatsToolsCompleted(StatsToolsResult result)
        {
            Callback.OnStatsToolsCompleted(Proxy(result));
        }

        public void OnStatsQueryUpdate(StatsQueryUpdateEventArgs args)
        {
            Callback.OnStatsQueryUpdate(Proxy(args));
        }

        public List<UserInfo> GetUserList()
        {
            return Svc.GetUserList();
        }

        public bool IsAppInUse(AppId appId)
        {
            return Svc.IsAppInUse(appId);
        }

        public void KillCnns(ulong nodeId)
        {
            Svc.KillCnns(nodeId);
        }

        public void KillCnnsByFilter(string filterId)
        {
            Svc.KillCnnsByFilter(filterId);
        }

        /// <summary>
        /// When the caller omits quotaPtr, the default of 0 is applied here and forwarded; any
        /// meaning of 0 is decided by Svc.
        /// </summary>
        public void KillCnnsByQuota(string ruleId, long quotaPtr = 0)
        {
            Svc.KillCnnsByQuota(ruleId, quotaPtr);
        }

        public void SetRuleTable(IEnumerable<string> rules)
        {
            Svc.SetRuleTable(rules);
        }

        /// <summary>
        /// The defaults for quotaPtr (0) and stop (false) are applied at this layer when a caller
        /// omits them, then forwarded to Svc.
        /// </summary>
        public void ResetQuota(string ruleId, long quotaPtr = 0, bool stop = false)
        {
            Svc.ResetQuota(ruleId, quotaPtr, stop);
        }

        public IEnumerable<QuotaState> GetQuotaStates()
        {
            return Svc.GetQuotaStates();
        }


        public QuotaStateDetails GetQuotaStateDetails(string quotaRuleId, int ix)
        {
            return Svc.GetQuotaStateDetails(quotaRuleId, ix);
        }

        public void InitQuotaTotalFromStats(string quotaRuleId)
        {
            Svc.InitQuotaTotalFromStats(quotaRuleId);
        }

        public bool IsBfeRunning
        {
            get => Svc.IsBfeRunning;
        }


        public PrioritySettings PrioritySettings
        {
            get => Svc.PrioritySettings;
            set => Svc.PrioritySettings = value;
        }

        public List<AppList.AppListSvcItem> GetInstalledServices()
        {
            return Svc.GetInstalledServices();
        }

        public List<AppList.AppListStoreItem> GetInstalledStoreApps()
        {
            return Svc.GetInstalledStoreApps();
        }

        public SidName GetSidName(Sid sid)
        {
            return Svc.GetSidName(sid);
        }

        public AppInfo GetAppInfo(AppId appId)
        {
            return Svc.GetAppInfo(appId);
        }

        public Filter GetFilterByInternalId(uint id)
        {
            // The filter returned here does not pass through Proxy, unlike the filters from
            // AddFilter and from the Filters list.
            return Svc.GetFilterByInternalId(id);
        }

        public List<AppId> GetRemovedApps()
        {
            return Svc.GetRemovedApps();
        }

        public CnnLogEventLists GetCnnLog(CnnLogEventFilter filter)
        {
            return Svc.GetCnnLog(filter);
        }

        public void ConfirmSettingsVersion()
        {
            Svc.ConfirmSettingsVersion();
        }

        public List<string> GetDeadFilters()
        {
            return Svc.GetDeadFilters();
        }

        #endregion
    }
}
