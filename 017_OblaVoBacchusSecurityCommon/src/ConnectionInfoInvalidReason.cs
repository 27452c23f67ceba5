using System.Linq;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Defines the possible reasons that a connection info might be flagged in valid
    /// </summary>
    public enum ConnectionInfoInvalidReason
    {
        /// <summary>
        /// Invalid for no reason or for an unknown reason
        /// </summary>
        None,
        /// <summary>
        /// Connection invalid because no auditlog connection info was found in the main database
        /// </summary>
        NoAuditLogConnectionInfo,
        /// <summary>
        /// Connection invalid because there was an error connecting to audit log
        /// </summary>
        ErrorConnectingToAuditLog,
        /// <summary>
        /// Connection invalid because audit log setting in main database is false
        /// </summary>
        AuditLogNotEnabled,
        /// <summary>
        /// Connection info invalid because of error connecting to main DB
        /// </summary>
        ErrorConnectingToMainDB,
        /// <summary>
        /// Error reading from main DB
        /// </summary>
        ErrorReadingFromMainDB
    }
}
