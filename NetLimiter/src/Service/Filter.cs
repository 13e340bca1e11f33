using System;
using System.Runtime.Serialization;

namespace NetLimiter.Service
{
    /// <summary>
    /// A named set of filter functions; versioned, so it has an Id and a Revision.
    /// </summary>
    [DataContract]
    [Serializable]
    public class Filter : NLVersioned<Filter>
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public FilterFunCollection Functions { get; protected set; } = new FilterFunCollection();

        public Filter(string name)
        {
            Name = name;
        }
    }
}
