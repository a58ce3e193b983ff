/*
 * Defines an application exception type with the standard constructors, including the protected
 * serialization constructor that rebuilds an instance from SerializationInfo, as Serializable
 * types require.
 */
using System;
using System.Runtime.Serialization;

namespace ObvoRio
{
    [Serializable]
    public class InternalException : Exception
    {
        public InternalException()
        {
        }

        public InternalException(string message)         
            : base(message)
        {
        }

        public InternalException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InternalException(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
