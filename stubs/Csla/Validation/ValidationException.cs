// Stands in for CSLA .NET's Csla.Validation.ValidationException, written from the calls this product makes.
using System;
using System.Runtime.Serialization;

namespace Csla.Validation
{
    /// <summary>
    /// Thrown by Save when an object can not be saved as it is.
    /// </summary>
    [Serializable]
    public class ValidationException : Exception
    {
        public ValidationException(string message)
            : base(message)
        {
        }

        protected ValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
