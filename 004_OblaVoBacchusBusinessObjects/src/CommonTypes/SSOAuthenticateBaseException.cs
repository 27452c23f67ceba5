/*
 * A base exception type for single sign-on authentication failures that adds no state of its own,
 * so catching it also catches every type derived from it.
 */
using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    [Serializable]
    public class SSOAuthenticateBaseException : Exception
    {
        public SSOAuthenticateBaseException()
        {
        }

        public SSOAuthenticateBaseException(string message) : base(message)
        {
        }

        public SSOAuthenticateBaseException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the serializable exception be rebuilt from stored data; derived types chain their
        /// protected serialization constructors to this one.
        /// </summary>
        public SSOAuthenticateBaseException(SerializationInfo info, StreamingContext context)
               : base(info, context)
        {
        }
    }
}
