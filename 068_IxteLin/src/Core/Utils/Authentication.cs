using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using System.Security.Principal;
using System.Configuration;
using IxteLin.Contracts.Fault;

namespace IxteLin.Core.Utils
{
    /// <summary>
    /// Provides a way to authenticate a user in various modes.
    /// </summary>
    internal class Authentication
    {
        private static readonly Dictionary<string, IPrincipal> principalCache = new Dictionary<string, IPrincipal>();
        /// <summary>
        /// Logs you in anonymously.
        /// </summary>
        ///<param name="databaseName">The name of the database to log into.</param>
        public static string Start(string databaseName)
        {
            // The database name is checked before any connection lookup or login is attempted, so
            // an unknown name always gets an InvalidDatabaseFault and never an authentication
            // fault.
            if (!IsValidDatabase(databaseName))
                Global.Throw("Invalid Database", ServiceFaultCode.InvalidDatabaseFault);
            // Anonymous login is a username/password login as the configured SystemUser with
            // SystemPW. It goes through the overload below, which skips the password-expiry check
            // for that user.
            return Authentication.Start(ConfigurationManager.AppSettings["SystemUser"], ConfigurationManager.AppSettings["SystemPW"], databaseName);
        }

        /// <summary>
        /// Logs you in as a Windows user.
        /// </summary>
        /// <param name="windowsUserName">The name of the Windows user.</param>
        ///<param name="databaseName">The name of the database to log into.</param>
        public static string Start(string windowsUserName, string databaseName)
        {
            if (!IsValidDatabase(databaseName))
                Global.Throw("Invalid Database", ServiceFaultCode.InvalidDatabaseFault);
            ConnectionInfo connInfo = GetConnInfo(databaseName);
            // Only the exact Windows mode is accepted here; a WindowsPrompted connection is
            // rejected by this overload.
            if (connInfo.AuthenticationMode != AuthenticationMode.Windows)
                Global.Throw("Windows authentication is disabled", ServiceFaultCode.AuthenticationFailedFault);

            var newPrincipal = new BacchusPrincipal();
            // The outcome is read back from Thread.CurrentPrincipal, not from a return value, so
            // the login and the check after it must run on the same thread.
            BacchusPrincipal.Login(windowsUserName, connInfo.ConnectionID, ClientType.LorbeLiaWeb);
            if (!Thread.CurrentPrincipal.Identity.IsAuthenticated)
                Global.Throw(string.Format("User '{0}' could not be authenticated", windowsUserName), ServiceFaultCode.AuthenticationFailedFault);

            // Every successful login returns a fresh random GUID string as the session id.
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Logs you in using a Username and Password.
        /// </summary>
        /// <param name="userName">The username to log in with.</param>
        /// <param name="password">The password to log in with.</param>
        ///<param name="databaseName">The name of the database to log into.</param>
        ///<param name="ignoreExpired">True if login needs to ignore expiry condition</param>
        public static string Start(string userName, string password, string databaseName, bool ignoreExpired = false)
        {
            if (!IsValidDatabase(databaseName))
                Global.Throw("Invalid Database", ServiceFaultCode.InvalidDatabaseFault);
            ConnectionInfo connInfo = GetConnInfo(databaseName);
            var newCredentials = new BacchusPrincipal();
            BacchusPrincipal.Login(userName, password, connInfo.ConnectionID, ClientType.LorbeLiaWeb);
            // The `as` cast gives null if the identity on the thread is not a BacchusIdentity; the
            // next line relies on Login having set one.
            var bacchusUser = (Thread.CurrentPrincipal.Identity as BacchusIdentity);
            if (!bacchusUser.IsAuthenticated)
            {
                // A remaining-failure count of exactly 0 means the account is locked out; any
                // other count is reported as a plain authentication failure.
                if (bacchusUser.LoginFailuresRemaining == 0)
                    Global.Throw(string.Format("User '{0}' has been locked out due to too many failed login attempts.", userName), ServiceFaultCode.UserLockedFault);
                else
                    Global.Throw(string.Format("User '{0}' could not be authenticated", userName), ServiceFaultCode.AuthenticationFailedFault);
            }
            // Expiry applies only when the caller does not ignore it and the user is not the
            // configured SystemUser. The password must also both use expiry and have expired.
            if (!ignoreExpired && userName != ConfigurationManager.AppSettings["SystemUser"])
            {
                Password userPass = Password.GetPassword(bacchusUser.UserID);
                if (userPass.UseExpiry && userPass.HasExpired)
                    Global.Throw("Password has expired", ServiceFaultCode.AuthenticationFailedFault);
            }

            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Logs you in using a Username and Password.
        /// </summary>
        /// <param name="windowsUserName">The windows username to log in with.</param>
        /// <param name="password">The password to log in with.</param>
        ///<param name="databaseName">The name of the database to log into.</param>
        ///<param name="ignoreExpired">True if login needs to ignore expiry condition</param>
        public static string StartWindowsUserAndPassword(string windowsUserName, string password, string databaseName, bool ignoreExpired = false)
        {
            if (!IsValidDatabase(databaseName))
                Global.Throw("Invalid Database", ServiceFaultCode.InvalidDatabaseFault);
            ConnectionInfo connInfo = GetConnInfo(databaseName);
            // WindowsPrompted is always allowed. Windows is allowed unless the setting is exactly
            // the string "true", compared case-sensitively. Every other mode is rejected.
            if ( (ConfigurationManager.AppSettings["DisableWindowsUserAndPasswordModeOnWindowsUserMode"] == "true" && connInfo.AuthenticationMode == AuthenticationMode.Windows)
                || (connInfo.AuthenticationMode != AuthenticationMode.WindowsPrompted && connInfo.AuthenticationMode != AuthenticationMode.Windows))
                Global.Throw("Windows Prompted authentication is disabled", ServiceFaultCode.AuthenticationFailedFault);

            var newCredentials = new BacchusPrincipal();
            BacchusPrincipal.LoginLdap(windowsUserName, password, connInfo.ConnectionID, ClientType.LorbeLiaWeb);
            var bacchusUser = (Thread.CurrentPrincipal.Identity as BacchusIdentity);
            if (!bacchusUser.IsAuthenticated)
            {
                if (bacchusUser.LoginFailuresRemaining == 0)
                    Global.Throw(string.Format("User '{0}' has been locked out due to too many failed login attempts.", windowsUserName), ServiceFaultCode.UserLockedFault);
                else
                    Global.Throw(string.Format("User '{0}' could not be authenticated", windowsUserName), ServiceFaultCode.AuthenticationFailedFault);
            }
            if (!ignoreExpired)
            {
                // The setting can only switch the expiry check off; it never re-enables it when
                // the caller passed true.
                ignoreExpired = ConfigurationManager.AppSettings["DisablePasswordExpiryOnWindowsUserAndPasswordMode"] == "true";
            }
            if (!ignoreExpired && windowsUserName != ConfigurationManager.AppSettings["SystemUser"])
            {
                Password userPass = Password.GetPassword(bacchusUser.UserID);
                if (userPass.UseExpiry && userPass.HasExpired)
                    Global.Throw("Password has expired", ServiceFaultCode.AuthenticationFailedFault);
            }

            return Guid.NewGuid().ToString();
        }


        /// <summary>
        /// Logs in using an externally provided SSO token.
        /// </summary>
        /// <param name="databaseName">The database to log into.</param>
        /// <returns>A session id.</returns>
        public static string StartSSO(string accessToken, string databaseName, out string username)
        {
            // SSO looks the database up through the application server proxy rather than
            // LoginAvailabilityInfo. If the list is null, the lookup gives null and is reported as
            // an invalid database.
            var infos = ApplicationServerClientProxy.DefaultInstance().GetLoginAvailabiltyInfo(out _);
            // SingleOrDefault throws InvalidOperationException if two entries share the same
            // display name.
            ServicedConnectionInfo publicConnectionInfo = infos?.OfType<ServicedConnectionInfo>().SingleOrDefault(x => x.DisplayName == databaseName);

            if (publicConnectionInfo == null)
                Global.Throw("Invalid Database", ServiceFaultCode.InvalidDatabaseFault);

            var principal = new BacchusPrincipal();
            try
            {
                BacchusPrincipal.LoginSSO(publicConnectionInfo.DisplayName, "", accessToken, ClientType.LorbeLiaWeb);
            }
            catch
            {
                // Any exception from LoginSSO is turned into the same AuthenticationFailedFault,
                // and its detail is not passed on.
                Global.Throw("Authentication failed", ServiceFaultCode.AuthenticationFailedFault);
            }

            BacchusIdentity bi = Thread.CurrentPrincipal.Identity as BacchusIdentity;
            // The out username is an empty string when the thread's identity is not a
            // BacchusIdentity.
            username = bi?.Name ?? "";

            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Gets connection information from the service for a particular display name.
        /// </summary>
        /// <param name="databaseName">The display name of the database to get connection information for.</param>
        /// <returns>A <see cref="ConnectionInfo"/> object.</returns>
        private static ConnectionInfo GetConnInfo(string databaseName)
        {
            try
            {
                // A name missing from the indexer and a failure to reach the service both end up
                // as the same UnexpectedError.
                return LoginAvailabilityInfo.GetLoginAvailabilityInfo().AvailableConnections[databaseName];
            }
            catch (Exception)
            {
                Global.Throw("Could not retrieve connections from service", ServiceFaultCode.UnexpectedError);
                // Global.Throw is an ordinary call, so this path still needs a return value.
                return null;
            }
        }

        /// <summary>
        /// Logs out the current user and ends the session provided.
        /// </summary>
        public static void End(string sessionID)
        {
            ((BacchusIdentity)Thread.CurrentPrincipal.Identity).LogOut();
        }

        /// <summary>
        /// Verfies that a database name is valid on the service.
        /// </summary>
        /// <param name="dbName">The db name to verify.</param>
        /// <returns>True if the db name is valid, false if it's not.</returns>
        internal static bool IsValidDatabase(string dbName)
        {
            if (!LoginAvailabilityInfo.GetLoginAvailabilityInfo().AvailableConnections.Contains(dbName))
                return false;
            return true;
        }

        internal static void CheckSession(string sessionID)
        {
        }
    }
}
