/*
 * Exposes read-only server security settings: lockout and logout limits, user name case
 * sensitivity, authentication mode, session expiry, Active Directory integration, occurrence
 * routing and provisioning for SSO users.
 */
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Security
{
    /// <summary>
    /// Every member is a getter only, so code holding this interface can read the settings but
    /// cannot change them through it.
    /// </summary>
    public interface IServerSettings
    {
        bool IsLockOutEnabled { get; }

        int MaxLoginFailureCount { get; }

        bool IsLogOutEnabled { get; }

        int MaxSignatureFailureCount { get; }

        bool CaseSensitiveUserName { get; }

        AuthenticationMode AuthenticationMode { get; }

        bool IsSessionExpiryEnabled { get; }

        int SessionExpiryTime { get; }

        bool ActiveDirectorySecurityIntegrationEnabled { get; }

        bool OccurrenceRoutingEnabled { get; }

        int OccurrenceRoutingCatchAllRecipientUserID { get; }

        bool JustInTimeProvisioningForSsoUsersEnabled { get; }
    }
}
