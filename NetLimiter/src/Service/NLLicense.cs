using System;
using System.Runtime.Serialization;

namespace NetLimiter.Service
{
    /// <summary>
    /// The licence state the service reports; the exceptions read the testing flag and edition.
    /// </summary>
    [DataContract]
    [Serializable]
    public class NLLicense
    {
        [DataMember]
        public bool IsTestingVersion { get; set; }

        [DataMember]
        public string EditionId { get; set; }
    }
}
