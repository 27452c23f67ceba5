using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.Core.Exceptions
{
    /// <summary>
    /// A ReferenceListDeleted exception class which indicates a reference (pick) list has been deleted
    /// </summary>
    [Serializable]
    public class ReferenceListDeletedException : Exception
    {
        /// <summary>
        /// Serializable with the standard four constructors so it can cross the remoting boundary.
        /// </summary>
        public ReferenceListDeletedException():base()
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">The exception message</param>
        public ReferenceListDeletedException(string message):base(message)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">The exception message</param>
        /// <param name="inner">The inner exception</param>
        public ReferenceListDeletedException(string message, Exception inner):base(message, inner)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info">The SerializationInfo</param>
        /// <param name="context">The StreamingContext</param>
        protected ReferenceListDeletedException(SerializationInfo info, StreamingContext context):base(info,context)
        {}
    }
}
