/*
 * Adds nothing beyond the four standard constructors, so catch blocks can single it out by type.
 * The SerializationInfo constructor rebuilds it when it is deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.Security.Common
{
    [Serializable]
    public class DatabaseOperationException : Exception
    {
        public DatabaseOperationException()
            : base()
        { // empty
        }

        public DatabaseOperationException(string message)
            : base(message)
        { // empty
        }

        public DatabaseOperationException(string message, Exception innerException)
            : base(message, innerException)
        { // empty
        }

        public DatabaseOperationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { // empty
        }
    }
}
