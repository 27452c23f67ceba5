// Stands in for CSLA .NET's Csla.Server.CallMethodException, written from the calls this product makes.
using System;
using System.Runtime.Serialization;

namespace Csla.Server
{
    /// <summary>
    /// Wraps an exception thrown by a data portal method of a business object.
    /// </summary>
    [Serializable]
    public class CallMethodException : Exception
    {
        public CallMethodException(string message, Exception ex)
            : base(message, ex)
        {
        }

        protected CallMethodException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
