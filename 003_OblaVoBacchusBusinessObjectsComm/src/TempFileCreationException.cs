/*
 * An exception type with no state of its own, built with the usual four Exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable]
    public class TempFileCreationException : Exception
    {        

        public TempFileCreationException()
        {
        }

        public TempFileCreationException(string message) : base(message)
        {
        }

        public TempFileCreationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Restores the message and inner exception from serialized data through the base class,
        /// pairing with the Serializable attribute.
        /// </summary>
        public TempFileCreationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }     
    }
}
