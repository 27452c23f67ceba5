/*
 * Derives directly from Exception and adds only the standard constructors, so callers can catch it
 * by type. The SerializationInfo constructor restores it on deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.Security.Common
{
    [Serializable]
    public class LicenceExpiredException : Exception
    {
        public LicenceExpiredException()
            : base()
        { // empty
        }

        public LicenceExpiredException(string message)
            : base(message)
        { // empty
        }

        public LicenceExpiredException(string message, Exception innerException)
            : base(message, innerException)
        { // empty
        }

        public LicenceExpiredException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { // empty
        }
    }
}
