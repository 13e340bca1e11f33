/*
 * Wraps a domain name for filters, rejecting names of 260 characters or more, with implicit
 * conversions to and from string.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace NetLimiter.Service
{
    [DataContract]
    [Serializable]
    public class DomainNameFilterValue
    {
        [DataMember]
        public string DomainName { get; protected set; }

        public DomainNameFilterValue(string domainName)
        {
            // Example: a 259-character name is accepted and a 260-character one throws; a null
            // name throws on the Length access.
            if (domainName.Length >= 260)
                throw new ArgumentException($"Path length greater then MAX_PATH");

            DomainName = domainName;
        }
             

        public static implicit operator DomainNameFilterValue(string domainName) => new DomainNameFilterValue(domainName);

        /// <summary>
        /// Converting a null instance throws, since the operator reads its DomainName.
        /// </summary>
        public static implicit operator string(DomainNameFilterValue domainName) => domainName.DomainName;        

    }
}
