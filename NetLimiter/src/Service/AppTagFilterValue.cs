/*
 * Wraps a tag string as a filter value serialized by data contract or binary form; any string
 * converts to it implicitly.
 */
using System;
using System.Runtime.Serialization;

namespace NetLimiter.Service
{
    [DataContract]
    [Serializable]
    public class AppTagFilterValue
    {
        [DataMember]
        public string Tag { get; protected set; }

        public AppTagFilterValue(string tag)
        {
            Tag = tag;
        }

        public static implicit operator AppTagFilterValue(string tag) => new AppTagFilterValue(tag);
    }
}
