/*
 * Defines an exception type for failures in creating temporary files, with the standard message,
 * inner-exception and serialization constructors.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    [Serializable()]
    public class TempFileCreationException : Exception
    {
        public TempFileCreationException() : base() { }
        public TempFileCreationException(string message) : base(message) { }
        public TempFileCreationException(string message, Exception innerException) :
            base(message, innerException) { }
        /// <summary>
        /// Needed so the exception can be rebuilt after serialization, for example when it crosses
        /// the data portal.
        /// </summary>
        public TempFileCreationException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

}
