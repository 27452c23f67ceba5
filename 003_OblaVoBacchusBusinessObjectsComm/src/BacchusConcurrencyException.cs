#region Run Directives

/*
 * No Run Directives
 */

#endregion

#region Assembly Directives

using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    #region Bacchus Concurrency Exception Class

    /// <summary>
    /// Extends the <see cref="ApplicationException">Application Exception</see> Class.
    /// </summary>
    /// <remarks>
    /// This exception must be raised only if the method has been called with an obsolete entity then
    /// the transaction cannot go to its end.
    /// </remarks>
    [Serializable]
    public class BacchusConcurrencyException : ApplicationException
    {

        #region Default Constructor

        /// <summary>
        /// Provides an instance of this class.
        /// </summary>
        public BacchusConcurrencyException()
        { /* Intentionally Left Blank */ }

        #endregion

        #region Overloaded Constructors

        /// <summary>
        /// Provides an instance of this class with the given message.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public BacchusConcurrencyException(string message)
            : base(message)
        { /* Intentionally Left Blank */ }

        /// <summary>
        /// Provides an instance of this class with the given message and inner exception.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="inner">The exception inner message.</param>
        public BacchusConcurrencyException(string message, Exception inner)
            : base(message, inner)
        { /* Intentionally Left Blank */ }

        /// <summary>
        /// Provides an instance of this class from serialized data.
        /// </summary>
        /// <param name="info">
        /// The <see cref="SerializationInfo">SerializationInfo</see>that holds
        ///the information needed to reconstruct an exception on the client side.
        /// </param>
        /// <param name="context">
        /// The <see cref="StreamingContext">StreamingContext</see>that contains 
        /// contextual information about the source or destination.
        /// </param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        protected BacchusConcurrencyException(SerializationInfo info, StreamingContext context) : base(info, context)
        { /* Intentionally Left Blank */ }

        #endregion

    }

    #endregion

}
