using CoreLib;
using System;
using System.Net.Mime;
using System.Runtime.Serialization;

namespace NetLimiter.Service
{
    /// <summary>
    /// Base exception of the NetLimiter
    /// </summary>
    [Serializable]
    public class NLException : Exception
    {
        public NLException() : base()
        {
        }

        public NLException(string msg, Exception inner = null) : base (msg, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor. Exception implements ISerializable, so each subclass below
        /// repeats this signature. Without it, a serialized instance of that type cannot be
        /// rebuilt, for example from the bytes NLFaultContract carries.
        /// </summary>
        public NLException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }
    }

    /// <summary>
    /// Filter already exists exception
    /// </summary>
    [Serializable]
    public class FilterAlreadyExistsException : NLException
    {
        /// <summary>
        /// Filter already exists exception
        /// </summary>
        /// <param name="flt">Filter in question</param>
        public FilterAlreadyExistsException(Filter flt) : base(string.Format(Properties.Langs.MsgFilterAlreadyExists, flt.Name, flt.Id))
        {
        }

        /// <summary>
        /// The message passes the filter name as the first placeholder and the id as the second, so
        /// the resource string must follow that order.
        /// </summary>
        public FilterAlreadyExistsException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }
    }

    /// <summary>
    /// Filter not found exception
    /// </summary>
    [Serializable]
    public class FilterNotFoundException : NLException
    {
        /// <summary>
        /// Filter not found exception
        /// </summary>
        /// <param name="fltId">Id of the filter in question</param>
        public FilterNotFoundException(string fltId) : base(string.Format(Properties.Langs.MsgFilterNotFound, fltId))
        {
        }

        /// <summary>
        /// Only the id string is formatted here, so this can be raised when no Filter object
        /// exists.
        /// </summary>
        public FilterNotFoundException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }
    }

    /// <summary>
    /// Empty filter name exception
    /// </summary>
    [Serializable]
    public class EmptyFilterNameException : NLException
    {
        /// <summary>
        /// Empty filter name exception
        /// </summary>
        public EmptyFilterNameException() : base(string.Format(Properties.Langs.MsgEmptyFilterName))
        {
        }

        public EmptyFilterNameException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }
    }

    /// <summary>
    /// Base filter type exception
    /// </summary>
    [Serializable]
    public class BaseFilterTypeException : NLException
    {
        /// <summary>
        /// Base filter type exception
        /// </summary>
        /// <param name="fltDst">Filter, which is `per app` type</param>
        public BaseFilterTypeException(Filter fltDst) : base(string.Format(Properties.Langs.MsgBaseFilterType, fltDst.Name, fltDst.Id))
        {
        }

        /// <summary>
        /// Name and id are formatted in the same order as FilterAlreadyExistsException. fltDst must
        /// be non-null because both are read while building the message.
        /// </summary>
        public BaseFilterTypeException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }
    }

    /// <summary>
    /// Filter in use exception
    /// </summary>
    [Serializable]
    public class FilterInUseException : NLException
    {
        /// <summary>
        /// Filter in use exception
        /// </summary>
        /// <param name="flt">Filter in question</param>
        public FilterInUseException(Filter flt) : base(string.Format(Properties.Langs.MsgFilterInUse, flt.Name))
        {
        }

        /// <summary>
        /// Only the filter name enters the message, not its id.
        /// </summary>
        public FilterInUseException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }
    }

    /// <summary>
    /// One type serves filters and rules. The filter overload formats name and id, while the rule
    /// overload formats only the id.
    /// </summary>
    [Serializable]
    public class RevisionException : NLException
    {
        /// <summary>
        /// Filter revision exception
        /// </summary>
        /// <param name="flt">Filter in question</param>
        public RevisionException(Filter flt) : base(string.Format(Properties.Langs.MsgFltRevision, flt.Name, flt.Id))
        {
        }

        /// <summary>
        /// This uses the same message resource as RuleRevisionException, so both produce identical
        /// text for the same rule.
        /// </summary>
        public RevisionException(Rule rule) : base(string.Format(Properties.Langs.MsgRuleRevision, rule.Id))
        {
        }

        public RevisionException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }
    }

    /// <summary>
    /// Network in use exception
    /// </summary>
    [Serializable]
    public class NtwInUseException : NLException
    {
        /// <summary>
        /// Network in use exception
        /// </summary>
        /// <param name="flt">Filter in question</param>
        public NtwInUseException(Filter flt) : base(string.Format(Properties.Langs.MsgNtwInFilterUse, flt.Name))
        {
        }

        /// <summary>
        /// As with FilterInUseException, only the filter name is formatted.
        /// </summary>
        public NtwInUseException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }
    }

    /// <summary>
    /// Rule not found exception
    /// </summary>
    [Serializable]
    public class RuleNotFoundException : NLException
    {
        /// <summary>
        /// Rule not found exception
        /// </summary>
        /// <param name="ruleId">Rule id in question</param>
        public RuleNotFoundException(string ruleId) : base(string.Format(Properties.Langs.MsgRuleNotFound, ruleId))
        {
        }

        public RuleNotFoundException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }
    }

    /// <summary>
    /// Rule revision exception
    /// </summary>
    [Serializable]
    public class RuleRevisionException : NLException
    {
        /// <summary>
        /// Rule revision exception
        /// </summary>
        public RuleRevisionException(Rule rule) : base(string.Format(Properties.Langs.MsgRuleRevision, rule.Id))
        {
        }

        public RuleRevisionException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }
    }

    /// <summary>
    /// Service licensing expired
    /// </summary>
    [Serializable]
    public class ExpiredException : NLException
    {
        /// <summary>
        /// Service licensing expired
        /// </summary>
        /// <param name="lic">License</param>
        public ExpiredException(NLLicense lic) : base(GetMessage(lic))
        {
        }

        public ExpiredException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }

        /// <summary>
        /// This is static because it runs while the base constructor arguments are evaluated,
        /// before any instance member is usable.
        /// </summary>
        static string GetMessage(NLLicense lic)
        {
            // Any license not marked as a testing version is reported as an expired trial.
            if (lic.IsTestingVersion)
                return Properties.Langs.MsgTestingExpired;
            else
                return Properties.Langs.MsgTrialExpired;
        }
    }
    /// <summary>
    /// Subscription cancelled exception
    /// </summary>
    [Serializable]
    public class SubscriptionCancelledException : NLException
    {
        /// <summary>
        /// This carries no details, so every cancellation produces the same message.
        /// </summary>
        public SubscriptionCancelledException() : base(Properties.Langs.MsgSubscCancelled)
        {
        }

        public SubscriptionCancelledException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }
    }
    /// <summary>
    /// Feature is not available with the license
    /// </summary>
    [Serializable]
    public class FeatureNotAvailableException : NLException
    {
        /// <summary>
        /// Feature is not available with the license
        /// </summary>
        public FeatureNotAvailableException(NLLicense lic) : base(string.Format(Properties.Langs.MsgFeatureNotAvailable, lic.EditionId))
        {
        }

        /// <summary>
        /// EditionId is read here, so lic must be non-null.
        /// </summary>
        public FeatureNotAvailableException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }
    }
}
