using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.Core.Exceptions
{
    /// <summary>
    /// A BacchusConcurrencyException class
    /// </summary>
    [Serializable]
    public class BacchusConcurrencyException : ApplicationException
    {
        /// <summary>
        /// Parameterless constructor for general use and for serialization support.
        /// </summary>
        public BacchusConcurrencyException(): base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">The message</param>
        public BacchusConcurrencyException(string message): base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">The message</param>
        /// <param name="innerException">Inner Exception</param>
        public BacchusConcurrencyException(string message, Exception innerException)
          : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info">The SerializationInfo</param>
        /// <param name="context">The StreamingContext</param>
        protected BacchusConcurrencyException(SerializationInfo info, StreamingContext context): base(info,context)
        {
        }
    }
}
