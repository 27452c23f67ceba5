using System;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Enum that defines the type of client calling the security service
    /// </summary>
    [Flags]
    public enum ClientType
    {
        /// <summary>
        /// No Client Type
        /// </summary>
        None = 0,

        /// <summary>
        /// Client is a windows client
        /// </summary>
        Windows = 1,

        /// <summary>
        /// Client is web client
        /// </summary>
        Web = 2,

        /// <summary>
        /// Client is the audit log viewer
        /// </summary>
        AuditLogViewer = 4,

        /// <summary>
        /// Client is the escalation service
        /// </summary>
        EscalationService = 8,

        /// <summary>
        /// Offline Audits
        /// </summary>
        OfflineAudit = 16,

        /// <summary>
        /// Client for accessing the Bacchus API version 1.
        /// </summary>
        Api = 32,

        /// <summary>
        /// Client for accessing the Bacchus API version 2.
        /// </summary>
        ApiV2 = Api | 4,

        /// <summary>
        /// Client for accessing the LaunchPad's Identity Server.
        /// </summary>
        IdentityServer = 64,

        // Members that other parts use, numbered after the existing ones.
        API = 128,
        BacchusIdentityServer = 256,
        Default = 512,
        Escalation = 1024,
        Invalid = 2048,
        LegacyWindows = 4096,
        LorbeLiaWeb = 8192,
        ManagementConsole = 16384,
        NotDefined = 32768,
        Smart = 65536,
        Undefined = 131072,
        WebServiceClient = 262144,
        WorkerProcess = 524288,
    }
}
