using System;
using System.Runtime.Serialization;
using System.Security.Authentication;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>AuthenticationWithRemainAttemptException</summary>
    [Serializable]
    public sealed class AuthenticationWithRemainAttemptException : AuthenticationException
    {
        /// <summary>Initializes a new instance of the <see cref="AuthenticationWithRemainAttemptException"/> class.</summary>
        /// <param name="remainAttempt">The remain attempt.</param>
        public AuthenticationWithRemainAttemptException(int remainAttempt)
        {
            // Callers read this to tell the user how many attempts are left before lockout.
            RemainAttempt = remainAttempt;
        }

        /// <summary>Initializes a new instance of the AuthenticationWithRemainAttemptException class with a specified error message.</summary>
        public AuthenticationWithRemainAttemptException(string message) : base(message)
        {
        }

        /// <summary>Initializes a new instance of the AuthenticationWithRemainAttemptException class with a specified error message and a reference to the inner exception that is the cause of this exception.</summary>
        public AuthenticationWithRemainAttemptException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>Initializes a new instance of the class with serialized data.</summary>
        /// <param name="serializationInfo">Serialization Information.</param>
        /// <param name="streamingContext">Streaming Context.</param>
        public AuthenticationWithRemainAttemptException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            RemainAttempt = serializationInfo.GetInt32("RemainAttempt");
        }

        /// <summary>Gets the remain attempt.</summary>
        /// <value>The remain attempt.</value>
        public int RemainAttempt { get; private set; }

        /// <summary>Sets the serialization information with data about the exception.</summary>
        /// <param name="info">Serialization Information.</param>
        /// <param name="context">Streaming Context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("RemainAttempt", RemainAttempt);
        }
    }

    /// <summary>UserLockedOutException</summary>
    [Serializable]
    public sealed class UserLockedOutException : AuthenticationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Security.Authentication.AuthenticationException"/> class.
        /// </summary>
        public UserLockedOutException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Security.Authentication.AuthenticationException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public UserLockedOutException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Security.Authentication.AuthenticationException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (<see langword="Nothing" /> in Visual Basic) if no inner exception is specified.</param>
        public UserLockedOutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserLockedOutException"/> class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">Serialization Information.</param>
        /// <param name="streamingContext">Streaming Context.</param>
        public UserLockedOutException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }

    /// <summary>InvalidWindowsAuthentication</summary>
    [Serializable]
    public sealed class InvalidWindowsAuthentication : AuthenticationException
    {
        /// <summary>Initializes a new instance of the <see cref="InvalidWindowsAuthentication" /> class.</summary>
        public InvalidWindowsAuthentication()
        {
        }

        /// <summary>Initializes a new instance of the InvalidWindowsAuthentication class with a specified error message.</summary>
        public InvalidWindowsAuthentication(string message) : base(message)
        {
        }

        /// <summary>Initializes a new instance of the InvalidWindowsAuthentication class with a specified error message and a reference to the inner exception that is the cause of this exception.</summary>
        public InvalidWindowsAuthentication(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>Initializes a new instance of the class with serialized data.</summary>
        /// <param name="serializationInfo">Serialization Information.</param>
        /// <param name="streamingContext">Streaming Context.</param>
        public InvalidWindowsAuthentication(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
