/*
 * A rule carrying the IgnoreData and IgnoreLimit flags that redeclares the base direction so it is
 * serialized with this type.
 */
using System;
using System.Runtime.Serialization;

namespace NetLimiter.Service
{
    [DataContract]
    [Serializable]
    public class IgnoreRule : Rule
    {
        [DataMember]
        public bool IgnoreData {get;set;}

        [DataMember]
        public bool IgnoreLimit { get; set; }

        /// <summary>
        /// Forwards to base.Dir; redeclaring it with DataMember puts it in this type's data
        /// contract.
        /// </summary>
        [DataMember]
        public new RuleDir Dir { get => base.Dir; set => base.Dir = value; }

        public IgnoreRule(RuleDir dir)
            : base(dir)
        { }
    }
}
