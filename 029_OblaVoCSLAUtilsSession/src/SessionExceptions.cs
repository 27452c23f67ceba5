using System;
using System.Runtime.Serialization;

namespace OblaVo.CSLAUtils.SessionExceptions
{
    /// <summary>
    /// Base of the errors a session raises or passes back from the server, so callers can tell
    /// them from other failures. Serializable, as they cross the remote channel.
    /// </summary>
    [Serializable]
    public class BaseSessionException : Exception
    {
        public BaseSessionException() : base() { }

        public BaseSessionException(string message) : base(message) { }

        public BaseSessionException(string message, Exception innerException) : base(message, innerException) { }

        protected BaseSessionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// The session is not online (not logged on, or logged off), so the call was refused.
    /// </summary>
    [Serializable]
    public class SessionInvalidException : BaseSessionException
    {
        public SessionInvalidException(string message) : base(message) { }

        protected SessionInvalidException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// The service could not be reached (a web or socket failure under the call).
    /// </summary>
    [Serializable]
    public class ServiceCommunicationException : BaseSessionException
    {
        public ServiceCommunicationException(string message, Exception innerException) : base(message, innerException) { }

        protected ServiceCommunicationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// No data portal server answered at the configured address.
    /// </summary>
    public class ApplicationConnectionException : BaseSessionException
    {
        public ApplicationConnectionException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The data portal server runs another core version than the client.
    /// </summary>
    public class ApplicationVersionMismatchException : BaseSessionException
    {
        private readonly string mClientVersion;
        private readonly string mServerVersion;

        public ApplicationVersionMismatchException(string message, string clientVersion, string serverVersion, Exception innerException)
            : base(message, innerException)
        {
            mClientVersion = clientVersion;
            mServerVersion = serverVersion;
        }

        public string ClientVersion
        {
            get { return mClientVersion; }
        }

        public string ServerVersion
        {
            get { return mServerVersion; }
        }
    }
}
