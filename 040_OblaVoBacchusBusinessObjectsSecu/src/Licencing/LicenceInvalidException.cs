namespace OblaVo.Bacchus.BusinessObjects.Security.Licencing {
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Serializable, with the serialization constructor, so the exception can cross remoting or
    /// app-domain boundaries.
    /// </summary>
    [Serializable]
    public class LicenceInvalidException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenceInvalidException"/> class.
        /// </summary>
        public LicenceInvalidException() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenceInvalidException"/> class.
        /// </summary>
        /// <param name="message">The error message</param>
        public LicenceInvalidException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenceInvalidException"/> class.
        /// </summary>
        /// <param name="message">The error message</param>
        /// <param name="inner">Inner Exception</param>
        public LicenceInvalidException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenceInvalidException"/> class.
        /// </summary>
        /// <param name="info">The serialized object data about the exception being thrown</param>
        /// <param name="context">The contextual information about the source or destination</param>
        protected LicenceInvalidException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }
}
