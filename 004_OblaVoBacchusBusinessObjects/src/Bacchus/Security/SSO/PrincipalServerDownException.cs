using System;
using System.Runtime.Serialization;

namespace Bacchus.Security.SSO
{
    /// <summary>
    /// The server that authenticates the principal (the sign-in directory) cannot be reached.
    /// </summary>
    [Serializable]
    public class PrincipalServerDownException : Exception
    {
        public PrincipalServerDownException(string message) : base(message)
        {
        }

        public PrincipalServerDownException(SerializationInfo info, StreamingContext context)
               : base(info, context)
        {
        }
    }
}
