/*
 * Serializable records for store apps and services in the application list, plus two exceptions
 * that carry the manifest path or package SID that could not be found.
 */
using System;
using System.Runtime.Serialization;

namespace NetLimiter.Service.AppList
{
    internal class ManifestNotFoundException : Exception
    {
        public string Path { get; protected set; }

        internal ManifestNotFoundException(string path)
        {
            Path = path;
        }
    }

    /// <summary>
    /// Under DataContract only DataMember properties are serialized, so a new property needs the
    /// attribute to reach clients.
    /// </summary>
    [DataContract]
    public class AppListStoreItem
    {
        [DataMember]
        public string PackageId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string DisplayName { get; set; }
        [DataMember]
        public string Folder { get; set; }
        [DataMember]
        public Sid Sid { get; set; }
    }

    [DataContract]
    public class AppListSvcItem
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public Sid Sid { get; set; }

        [DataMember]
        public string Path { get; set; }
    }

    public class PackageNotFoundException : Exception
    {
        public Sid Sid { get; protected set; }

        /// <summary>
        /// The parameterless constructor leaves Sid null.
        /// </summary>
        public PackageNotFoundException() 
        {
        }

        public PackageNotFoundException(Sid sid)
        {
            this.Sid = sid;
        }
    }
}
