/*
 * Carries an exception across a data contract as bytes from ObjectCloner.ToBytes, and rebuilds it
 * with ToException.
 */
using CoreLib;
using System;
using System.Runtime.Serialization;

namespace NetLimiter.Service
{
    [DataContract]
    class NLFaultContract
    {
        [DataMember]
        public byte[] ExceptionBytes { get; private set; }

        public NLFaultContract(Exception ex)
        {
            try
            {
                // Any serialization failure is swallowed, leaving ExceptionBytes null.
                ExceptionBytes = ObjectCloner.ToBytes(ex);
            }
            catch
            {
            }
        }

        public Exception ToException()
        {
            try
            {
                return (Exception)ObjectCloner.FromBytes(ExceptionBytes);
            }
            catch { }

            // Reached when deserialization or the cast fails, so callers get a generic NLException
            // instead of a throw.
            return new NLException("Failed to process the exception");
        }
    }
}
