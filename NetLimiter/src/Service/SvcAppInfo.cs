using System;
using System.Linq;
using System.Runtime.Serialization;
using NLInterop;

namespace NetLimiter.Service
{
    /// <summary>
    /// App info of a service SID: the service's name and display name beside the file's info.
    /// </summary>
    [DataContract]
    [Serializable]
    public class SvcAppInfo : AppInfo
    {
        [DataMember]
        public string ServiceName { get; set; }

        [DataMember]
        public string ServiceDesc { get; set; }

        public SvcAppInfo(AppId appId) : base(appId)
        {
        }

        public override void UpdateInfo(AppInfoCtx ctx = null)
        {
            base.UpdateInfo(ctx);

            // A failed lookup leaves the service fields unset.
            try
            {
                ServiceName = AppIdHelper.GetSvcNameFromSid(AppId.Sid.Bytes);
                if (ServiceName == null)
                    return;

                var svc = (ctx ?? new AppInfoCtx()).Services.FirstOrDefault(x => string.Compare(x.ServiceName, ServiceName, true) == 0);
                if (svc != null)
                    ServiceDesc = FixAppString(svc.DisplayName);
            }
            catch
            { }
        }
    }
}
