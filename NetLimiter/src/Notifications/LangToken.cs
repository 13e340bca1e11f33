/*
 * Wraps a string in a data-contract type; implicit conversions let strings and tokens be used
 * interchangeably.
 */
using System.Runtime.Serialization;


namespace NetLimiter.Notifications
{
    [DataContract]
    public class LangToken
    {
        [DataMember]
        public string Value 
        { 
            get; 
            set; 
        }

        public LangToken(string value)
        {
            Value = value;
        }

        public static implicit operator LangToken(string value)
        {
            return new LangToken(value);
        }

        public static implicit operator string(LangToken token)
        {
            // A null token throws here, since Value is read without a check.
            return token.Value;
        }
    }
}
