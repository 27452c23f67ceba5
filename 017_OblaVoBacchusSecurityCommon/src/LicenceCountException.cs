/*
 * Derives from ApplicationException rather than Exception and adds only the standard constructors.
 * The SerializationInfo constructor restores it on deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.Security.Common
{
    [Serializable]
    public class LicenceCountException : ApplicationException
    {
        public LicenceCountException()
            : base()
        { // empty
        }

        public LicenceCountException(string message)
            : base(message)
        { // empty
        }

        public LicenceCountException(string message, Exception innerException)
            : base(message, innerException)
        { // empty
        }

        public LicenceCountException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { // empty
        }
    }
}
