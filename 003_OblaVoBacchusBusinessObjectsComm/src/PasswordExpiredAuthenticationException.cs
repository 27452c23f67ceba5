using System;
using System.Runtime.Serialization;
using System.Security.Authentication;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>PasswordExpiredAuthenticationException</summary>
    [Serializable]
    public sealed class PasswordExpiredAuthenticationException : AuthenticationException
    {
        /// <summary>Initializes a new instance of the <see cref="PasswordExpiredAuthenticationException"/> class.</summary>
        /// <param name="userid">The userid.</param>
        public PasswordExpiredAuthenticationException(int userid)
        {
            // Lets the caller find which user's password has to be changed.
            UserId = userid;
        }

        /// <summary>Initializes a new instance of the class with serialized data.</summary>
        /// <param name="serializationInfo">Serialization Information</param>
        /// <param name="streamingContext">Streaming Context</param>
        public PasswordExpiredAuthenticationException(SerializationInfo serializationInfo,
                                                                                   StreamingContext streamingContext) : base(
                                                                                                                             serializationInfo,
                                                                                                                             streamingContext)
        {
            UserId = serializationInfo.GetInt32("UserId");
        }


        /// <summary>Initializes a new instance of the PasswordExpiredAuthenticationException class with a specified error message.</summary>
        public PasswordExpiredAuthenticationException(string message) : base(message)
        {
        }


        /// <summary>Initializes a new instance of the PasswordExpiredAuthenticationException class with a specified error message and a reference to the inner exception that is the cause of this exception.</summary>
        public PasswordExpiredAuthenticationException(string message,
                                                                           Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>Gets the user id.</summary>
        /// <value>The user id.</value>
        public int UserId { get; private set; }

        /// <summary>Sets the serialization information with data about the exception.</summary>
        /// <param name="info">Serialization Information.</param>
        /// <param name="context">Streaming Context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("UserId", UserId);
        }
    }
}
