/*
 * Adds nothing beyond the standard exception constructors, so callers can catch it by type. The
 * SerializationInfo constructor restores it on deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.Security.Common
{
    [Serializable]
    public class InvalidConnectionException : Exception
    {
        public InvalidConnectionException()
            : base()
        { // empty
        }

        public InvalidConnectionException(string message)
            : base(message)
        { // empty
        }

        public InvalidConnectionException(string message, Exception innerException)
            : base(message, innerException)
        { // empty
        }

        public InvalidConnectionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { // empty
        }
    }
}
