/*
 * Declares the permission contracts and a flag set of admin action subtypes. IPermissionAssignable
 * exposes assigned Permissions that can be set, and get-only EffectivePermissions.
 */
using System;
using System.ComponentModel;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    public interface IPermission
    {
        int SecurableObjectTypeID { get; set; }

        string StateDef { get; set; }

        string DisplayName { get; }

        OblaVo.Bacchus.Security.Common.SecurableCommandID CommandID { get; }
    }

    public interface IPermissionAssignable
    {
        string DisplayName { get; }

        PermissionCollection Permissions { get; set; }

        ROEffectivePermissionCollection EffectivePermissions { get; }

        bool IsValid { get; }
    }

    /// <summary>
    /// Each subtype has its own bit, so several can be OR-ed into one value: UserPasswordChanged |
    /// UserLockOutReset is 0x42.
    /// </summary>
    [Flags]
    public enum AdminActionSubTypes
    {
        IsUserChanged               = 0x0001,
        UserPasswordChanged         = 0x0002,
        PasswordRulesChanged        = 0x0004,
        AuthenticationModeChanged   = 0x0008,
        LockOutConfigurationChanged = 0x0010,
        SignatureConfigurationChanged = 0x0020,
        UserLockOutReset            = 0x0040,
    }
}
