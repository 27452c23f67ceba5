using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.Core.Exceptions
{
    /// <summary>
    /// Thrown when data read from the database holds a value the business object cannot accept.
    /// </summary>
    [Serializable]
    public class InvalidDataException : ApplicationException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">The message</param>
        public InvalidDataException(string message): base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info">The SerializationInfo</param>
        /// <param name="context">The StreamingContext</param>
        protected InvalidDataException(SerializationInfo info, StreamingContext context): base(info,context)
        {
        }
    }
}
