/*
 * Derives from ApplicationException and adds only the four standard constructors. The
 * SerializationInfo constructor rebuilds it on deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.Security.Common
{
    [Serializable]
    public class LicenceNotFoundException : ApplicationException
    {
        public LicenceNotFoundException()
            : base()
        { // empty
        }

        public LicenceNotFoundException(string message)
            : base(message)
        { // empty
        }

        public LicenceNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        { // empty
        }

        public LicenceNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { // empty
        }
    }
}
