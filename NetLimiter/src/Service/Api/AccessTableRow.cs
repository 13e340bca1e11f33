/*
 * Data-contract row that pairs an account name and SID with its allowed and denied rights. Every
 * property is a DataMember, so the whole row is serialized.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using NetLimiter.Service.AppList;

namespace NetLimiter.Service.Api
{
    [DataContract]
    public class AccessTableRow
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Sid { get; set; }

        [DataMember]
        public Security.Rights AllowedRights { get; set; }

        [DataMember]
        public Security.Rights DeniedRights { get; set; }

        public AccessTableRow() { }

        /// <summary>
        /// Both rights fields keep their enum default values until they are assigned.
        /// </summary>
        public AccessTableRow(string name, string sid)
        {
            Name = name;
            Sid = sid;
        }
    }
}
