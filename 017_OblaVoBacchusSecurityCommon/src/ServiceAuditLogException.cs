using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Audit-log failure in services; serializable for transport between tiers.
    /// </summary>
    [Serializable]
    public class ServiceAuditLogException : Exception
    {
        public ServiceAuditLogException()
            : base()
        { // empty
        }

        public ServiceAuditLogException(string message)
            : base(message)
        { // empty
        }

        public ServiceAuditLogException(string message, Exception innerException)
            : base(message, innerException)
        { // empty
        }

        public ServiceAuditLogException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { // empty
        }
    }
}
