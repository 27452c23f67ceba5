using System.Threading;
using OblaVo.Bacchus.BusinessObjects.Security;
using CSLA;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Provides details of the current user's identity.
    /// </summary>
    public class IdentityUtils: CommonInterfaces.IBacchusIdentityProvider
    {
        /// <summary>
        /// Key of the client context entry that holds the caller's IP address.
        /// </summary>
        private const string CIPAddress = "IP_ADDRESS";

        private IdentityUtils()
        {
        }

        private static IdentityUtils mInstance;

        /// <summary>Gets identity for the application</summary>
        /// <returns>An application's identity</returns>
        public static IdentityUtils Instance()
        {
            // Lazy creation is not locked, so two threads may each build an instance; it holds no
            // state.
            return mInstance ?? (mInstance = new IdentityUtils());
        }

        /// <summary>Gets the current DB version.</summary>
        /// <returns>Current Database Version</returns>
        public static string GetCurrentDBVersion()
        {
            var identity = GetMyIdentity();
            if (identity != null)
            {
                // Joins the major version and migration number, for example 5 and "012" give
                // "5.012".
                return string.Format("{0}.{1}", identity.MajorDBVersion, identity.DatabaseMigrationNumber);
            }
            return "";
        }

        /// <summary>Gets the current migration number.</summary>
        /// <returns>Current Database Migration Number</returns>
        public static string GetCurrentMigrationNumber()
        {
            var identity = GetMyIdentity();
            if (identity != null)
            {
                return identity.DatabaseMigrationNumber;
            }
            return "";
        }

        /// <summary>Gets the current licence type.</summary>
        /// <returns>Current Licence Type</returns>
        public static string GetCurrentLicenceType()
        {
            var identity = GetMyIdentity();
            if (identity != null)
            {
                return CountableKey.GetDisplayName(identity.AssignedLicenceType);
            }
            // With no identity this returns "None" instead of an empty string.
            return "None";
        }

        /// <summary>Gets the current user ID.</summary>
        /// <returns>Curent User ID</returns>
        public static int GetCurrentUserID()
        {
            IBacchusIdentity identity = GetMyIdentity();
            if (identity != null)
            {
                return identity.UserID;
            }
            // -1 is returned when there is no identity, matching the no-user value checked at
            // login.
            return -1;
        }

        /// <summary>Gets the current user dept ID.</summary>
        /// <returns>Curent user dept ID</returns>
        public static int GetCurrentUserDepartmentID()
        {
            IBacchusIdentity identity = GetMyIdentity();
            if (identity != null)
            {
                return identity.DepartmentID;
            }
            return -1;
        }

        /// <summary>Gets the current user full name.</summary>
        /// <returns>Curent user name</returns>
        public static string GetCurrentUserFullName()
        {
            IBacchusIdentity identity = GetMyIdentity();
            if (identity != null)
            {
                return identity.UserFullName;
            }
            return string.Empty;
        }

        /// <summary>Gets the current name of the user.</summary>
        /// <returns>User name</returns>
        public static string GetCurrentUserName()
        {
            IBacchusIdentity identity = GetMyIdentity();
            if (identity != null)
            {
                return identity.Name;
            }
            return string.Empty;
        }

        /// <summary>Gets the current userculture.</summary>
        /// <returns>Current Userculture</returns>
        public static string GetCurrentuserCulture()
        {
            IBacchusIdentity identity = GetMyIdentity();
            if (identity != null)
            {
                return identity.Culture;
            }
            return string.Empty;
        }


        /// <summary>
        /// Gets the current user connection ID.
        /// </summary>
        /// <returns>Current Database Connection name</returns>
        public static string GetCurrentUserConnectionID()
        {
            IBacchusIdentity identity = GetMyIdentity();
            if (identity != null)
            {
                return identity.ConnectionName;
            }
            return string.Empty;
        }


        /// <summary>Gets the current user session ID.</summary>
        /// <returns>Current Session ID</returns>
        public static string GetCurrentUserSessionID()
        {
            IBacchusIdentity identity = GetMyIdentity();
            if (identity != null)
            {
                return identity.SessionID;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the current user client type.
        /// </summary>
        /// <returns></returns>
        public static ClientType GetCurrentUserClientType()
        {
            IBacchusIdentity identity = GetMyIdentity();
            if (identity != null)
            {
                return identity.ClientType;
            }
            return ClientType.Invalid;
        }

        /// <summary>
        /// Gets the current authentication mode.
        /// </summary>
        /// <returns></returns>
        public static AuthenticationMode GetCurrentAuthenticationMode()
        {
            IBacchusIdentity identity = GetMyIdentity();
            if (identity != null)
            {
                return identity.AuthenticationMode;
            }
            return AuthenticationMode.None;
        }

        /// <summary>
        ///  Gets the current impersonated authentication mode, will be none if not impersonating
        /// </summary>
        /// <returns></returns>
        public static AuthenticationMode GetOriginalAuthenticationMode()
        {
            IBacchusIdentity identity = GetMyIdentity();
            if (identity != null)
            {
                return identity.OriginalAuthenticationMode;
            }
            return AuthenticationMode.None;
        }
        /// <summary>
        /// Gets the login failures remaining.
        /// </summary>
        /// <returns></returns>
        public static int GetLoginFailuresRemaining()
        {
            IBacchusIdentity identity = GetMyIdentity();
            if (identity != null)
            {
                return identity.LoginFailuresRemaining;
            }
            // With no identity this returns 0, the same value as a locked-out account.
            return 0;
        }

        /// <summary>
        /// Gets the current user active directory alias.
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentUserADAlias()
        {
            IBacchusIdentity identity = GetMyIdentity();
            if (identity != null)
            {
                return identity.ActiveDirectoryAlias;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the service caller args.
        /// </summary>
        /// <returns></returns>
        public static ServiceCallerArgs GetServiceCallerArgs()
        {
            var args = new ServiceCallerArgs();
            var identity = GetMyIdentity();
            if (identity != null)
            {
                args.IdentityUserName = identity.Name;
                args.IdentityUserFullName = identity.UserFullName;
                args.IdentityUserID = identity.UserID;
                args.ClientType = identity.ClientType;
                args.AuthenticationMode = identity.AuthenticationMode;
                args.OriginalAuthenticationMode = identity.OriginalAuthenticationMode;
            }
            // The IP address is taken from the client context even when there is no identity, and
            // is empty if absent.
            if (ApplicationContext.ClientContext.Contains(CIPAddress))
            {
                args.IPAddress = ApplicationContext.ClientContext[CIPAddress].ToString();
            }
            else
            {
                args.IPAddress = string.Empty;
            }
            return args;
        }

        #region Implementation of IBacchusIdentityProvider

        /// <summary>
        /// Once set, this identity overrides the thread principal for every thread.
        /// </summary>
        public static IBacchusIdentity mConfiguredIdentity;

        public static void Setidentity(IBacchusIdentity configuredIdentity)
        {
            mConfiguredIdentity = configuredIdentity;
        }

        private static IBacchusIdentity GetMyIdentity()
        {
            // Falls back to the thread's identity only when it is a BacchusIdentity; otherwise
            // callers get their defaults.
            return mConfiguredIdentity ?? (Thread.CurrentPrincipal.Identity as BacchusIdentity);
        }

        int CommonInterfaces.IBacchusIdentityProvider.GetCurrentUserID()
        {
            return GetCurrentUserID();
        }

        int CommonInterfaces.IBacchusIdentityProvider.GetCurrentUserDepartmentID()
        {
            return GetCurrentUserDepartmentID();
        }

        #endregion
    }
}
