using System;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Enum that defines the types of exception thrown by SQL
    /// </summary>
    public enum SQLExceptionType
    {
        /// <summary>
        /// No exeception
        /// </summary>
        None,
        /// <summary>
        /// Failed to connect to db server, server not found
        /// </summary>
        ConnectionPoolTimeout,
        /// <summary>
        /// Command timeout, server out of resources or incorrect sql query / stored procedure
        /// </summary>
        CommandTimeout,
        /// <summary>
        /// Error during execution of command
        /// </summary>
        CommandExecution,
        /// <summary>
        /// Failure to connect to database
        /// </summary>
        FailureToConnect,
        /// <summary>
        /// Failed login for user
        /// </summary>
        FailedLogin,
        /// <summary>
        /// User or password settings have been changed
        /// </summary>
        PermissionError,
        /// <summary>
        /// Unknown error
        /// </summary>
        Unknown
    }
}
