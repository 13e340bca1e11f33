using System;
using System.Runtime.Serialization;

namespace NetLimiter.Service.Security
{
    /// <summary>
    /// 0 means no right.
    /// </summary>
    [Flags]
    public enum Rights
    {
        Monitor = 1,
        Control = 2,
        RemoteConnect = 4
    }

    public enum AccessType
    {
        Allow,
        Deny
    }

    /// <summary>
    /// Access denied to a user for a right; RemoteAccess tells a remote connection's refusal. All
    /// three travel with the exception to the client.
    /// </summary>
    [Serializable]
    public class AccessDeniedException : NLException
    {
        public AccessDeniedException(Rights rights, string userName) : base(Properties.Langs.MsgAccessDenied)
        {
            Rights = rights;
            UserName = userName;
        }

        public AccessDeniedException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
            Rights = (Rights)info.GetInt32(nameof(Rights));
            UserName = info.GetString(nameof(UserName));
            RemoteAccess = info.GetBoolean(nameof(RemoteAccess));
        }

        public Rights Rights { get; private set; }

        public string UserName { get; private set; }

        public bool RemoteAccess { get; set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(Rights), (int)Rights);
            info.AddValue(nameof(UserName), UserName);
            info.AddValue(nameof(RemoteAccess), RemoteAccess);
        }
    }
}
