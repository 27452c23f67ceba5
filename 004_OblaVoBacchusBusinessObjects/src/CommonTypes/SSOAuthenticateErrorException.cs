/*
 * Two concrete authentication failures derive from the shared base type, so one catch of the base
 * handles both. Each one passes its message and serialization data straight to the base and adds
 * no fields.
 */
using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    [Serializable]
    public class SSOAuthenticateErrorException : SSOAuthenticateBaseException
    {
        /// <summary>
        /// There is no parameterless constructor here, so every instance must be given a message.
        /// </summary>
        public SSOAuthenticateErrorException(string message) :
               base(message) { }

        protected SSOAuthenticateErrorException(SerializationInfo info, StreamingContext context) :
                base(info, context) { }
    }

    [Serializable]
    public class InvalidJITOperationException : SSOAuthenticateBaseException
    {
        /// <summary>
        /// When called with no argument, the exception uses the fixed default text as its message.
        /// </summary>
        public InvalidJITOperationException(string message = "Invalid JIT Operation Exception") :
               base(message) { }

        protected InvalidJITOperationException(SerializationInfo info, StreamingContext context) :
                base(info, context) { }
    }
}
