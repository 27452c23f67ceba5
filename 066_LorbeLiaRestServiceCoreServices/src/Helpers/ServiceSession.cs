/*
 * Logs a web service user into the business layer for the database named by the "Database" app
 * setting, and exposes session values read from that login. Construction runs Init in this order:
 * Validate checks that connection information can be loaded, then GetConnInfo looks up the
 * configured connection and its authentication mode picks a login call. Finally, the identity left
 * on Thread.CurrentPrincipal must report authenticated, or a 401 fault is thrown. Because the
 * login lives on the thread principal, the properties and Dispose, which logs out, must run on the
 * constructing thread. UserIsValid repeats the same login dispatch, but it logs out at once and
 * returns a flag instead of throwing.
 */
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using LorbeLiaRestService.CoreServices.Exceptions;
using System;
using System.Configuration;
using System.Security.Principal;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Threading;
using System.Web;

namespace LorbeLiaRestService.CoreServices.Helpers
{
    public class ServiceSession : IServiceSession
    {
        /// <summary>
        /// When true, Init takes the username-and-password login path even when the configured mode
        /// is Active Directory or DomainSync.
        /// </summary>
        private bool mOverrideWindowsUserName = false;
        private string mUserName = String.Empty;
        private string mPassword = String.Empty;

        #region Public Functions

        public ServiceSession(string username, string password)
        {
            mUserName = username;
            mPassword = password;
            Init();
        }

        /// <summary>
        /// These casts hold because CustomPrincipal sets Identity only in its constructor, and
        /// always to a CustomIdentity.
        /// </summary>
        public ServiceSession(CustomPrincipal principal)
        {
            mUserName = ((CustomIdentity)principal.Identity).UserName;
            mPassword = ((CustomIdentity)principal.Identity).Password;
            mOverrideWindowsUserName = principal.OverrideWindowsAuthentication;
            Init();
        }

        /// <summary>
        /// Returns the authentication mode of the configured database's connection entry, or None
        /// when that entry is null; a data-portal failure during the lookup becomes a 500 fault.
        /// </summary>
        public static AuthenticationMode CurrentAuthenticationMode()
        {
            IPrincipal currentPrincipal = Thread.CurrentPrincipal;
            string dataBase = System.Configuration.ConfigurationManager.AppSettings["Database"];

            try
            {
                ConnectionInfo connInfo = OblaVo.Bacchus.BusinessObjects.Common.LoginAvailabilityInfo.GetLoginAvailabilityInfo().AvailableConnections[dataBase];
                if (connInfo != null)
                {
                    return connInfo.AuthenticationMode;
                }
            }
            catch(CSLA.DataPortalException)
            {
                throw ServiceException.ServerError();
            }
            // Puts back the thread principal captured on entry before reporting None.
            Thread.CurrentPrincipal = currentPrincipal;
            return AuthenticationMode.None;
        }

        #endregion Public Functions

        #region IServiceSession Members

        /// <summary>
        /// Logs out the identity on the current thread's principal, so this must run on the thread
        /// that constructed the session.
        /// </summary>
        void IDisposable.Dispose()
        {
            BacchusIdentity identity = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
            if (identity != null)
            {
                identity.LogOut();
            }
        }

        public string VirtualFolderRoot
        {
            get
            {
                return String.Format("http://{0}{1}", HttpContext.Current.Server.MachineName, HttpContext.Current.Request.ApplicationPath);
            }
        }

        public string ConnectionString
        {
            get { return String.Empty; }
        }

        public string ConnectionID
        {
            get { return IdentityUtils.GetCurrentUserConnectionID(); }
        }

        public string Culture
        {
            get { return IdentityUtils.GetCurrentuserCulture(); }
        }

        public string Provider
        {
            get { return String.Empty; }
        }

        public string DbType
        {
            get { return String.Empty; }
        }

        public string LorbeLiaWebAddress
        {
            get
            {
                // Throws if the "LorbeLiaWebLocation" setting is missing. Trimming the trailing
                // slash lets callers append "/path" without doubling it.
                return ConfigurationManager.AppSettings["LorbeLiaWebLocation"].TrimEnd('/');
            }
        }

        public string FullName
        {
            get
            {
                return IdentityUtils.GetCurrentUserFullName();
            }
        }

        public string DocumentServicePath
        {
            get
            {
                return String.Format("{0}/{1}", VirtualFolderRoot, "Documents.svc");
            }
        }

        #endregion IServiceSession Members

        #region Public Functions

        public static bool UserIsValid(string username, string password)
        {
            return UserIsValid(username, password, false);
        }

        /// <summary>
        /// Same mode dispatch as Init, used as a check: it returns whether the login authenticated
        /// and then logs that identity out straight away, so the session is not kept.
        /// </summary>
        public static bool UserIsValid(string username, string password, bool overrideWindowsLogin)
        {
            OblaVo.Bacchus.BusinessObjects.Common.ConnectionInfo connInfo = GetConnInfo(System.Configuration.ConfigurationManager.AppSettings["Database"]);
            BacchusPrincipal principal = new BacchusPrincipal();
            if (connInfo == null)
            {
                throw ServiceException.ServerError();
            }

            // Windows mode, or an explicit override, uses username and password; Active Directory
            // uses an LDAP login; DomainSync logs in by username alone; any other mode is a 500
            // fault.
            if (connInfo.AuthenticationMode == AuthenticationMode.Windows || overrideWindowsLogin)
            {
                BacchusPrincipal.Login(username, password, connInfo.ConnectionID, ClientType.WebServiceClient);
            }
            else if (connInfo.AuthenticationMode == AuthenticationMode.ActiveDirectory)
            {
                BacchusPrincipal.LoginLdap(username, password, connInfo.ConnectionID, ClientType.WebServiceClient);
            }
            else if (connInfo.AuthenticationMode == AuthenticationMode.DomainSync)
            {
                if (!String.IsNullOrEmpty(username))
                {
                    BacchusPrincipal.Login(username, connInfo.ConnectionID, ClientType.WebServiceClient);
                }
            }
            else
            {
                throw ServiceException.ServerError();
            }

            BacchusIdentity identity = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
            if (identity != null)
            {
                bool result = identity.IsAuthenticated;
                identity.LogOut();
                return result;
            }
            return false;
        }

        /// <summary>
        /// Reads the identity left on this thread by the last login attempt, so the answer depends
        /// on calling it on that same thread.
        /// </summary>
        public static int? LoginAttemptsLeft() 
        {
            BacchusIdentity identity = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
            if (identity != null)
            {
                // A count of Int32.MaxValue is reported as null rather than as a number; example:
                // 3 remaining returns 3, while Int32.MaxValue returns null.
                if (identity.LoginFailuresRemaining < Int32.MaxValue)
                {
                    return identity.LoginFailuresRemaining;
                }
            }

            return null;
        }

        #endregion Public Functions

        #region Protected Functions

        protected void Init()
        {
            // Validate runs first, so a failure to load any connection information surfaces as a
            // 500 fault before the lookup.
            Validate();

            OblaVo.Bacchus.BusinessObjects.Common.ConnectionInfo connInfo = GetConnInfo(System.Configuration.ConfigurationManager.AppSettings["Database"]);
            BacchusPrincipal principal = new BacchusPrincipal();
            if (connInfo == null)
            {
                throw ServiceException.ServerError();
            }

            if (connInfo.AuthenticationMode == AuthenticationMode.Windows || mOverrideWindowsUserName)
            {
                BacchusPrincipal.Login(mUserName, mPassword, connInfo.ConnectionID, ClientType.WebServiceClient);
            }
            else if (connInfo.AuthenticationMode == AuthenticationMode.ActiveDirectory)
            {
                BacchusPrincipal.LoginLdap(mUserName, mPassword, connInfo.ConnectionID, ClientType.WebServiceClient);
            }
            else if (connInfo.AuthenticationMode == AuthenticationMode.DomainSync)
            {
                if (!String.IsNullOrEmpty(mUserName))
                {
                    BacchusPrincipal.Login(mUserName, connInfo.ConnectionID, ClientType.WebServiceClient);
                }
            }
            else
            {
                throw ServiceException.ServerError();
            }

            // Unlike UserIsValid, the login is kept for the session's lifetime; a failed one
            // becomes a 401 fault naming the user.
            if (!((BacchusIdentity)Thread.CurrentPrincipal.Identity).IsAuthenticated)
            {
                throw ServiceException.UserNotAuthenticated(mUserName);
            }
        }

        /// <summary>
        /// Looks up the named database's connection entry and turns a data-portal failure into a
        /// 500 fault; callers treat a null result as a 500 fault too.
        /// </summary>
        private static ConnectionInfo GetConnInfo(string databaseName)
        {
            try
            {
                return OblaVo.Bacchus.BusinessObjects.Common.LoginAvailabilityInfo.GetLoginAvailabilityInfo().AvailableConnections[databaseName];
            }
            catch (CSLA.DataPortalException)
            {
                throw ServiceException.ServerError();
            }
        }

        /// <summary>
        /// Checks that the list of available connections loads and is not null, throwing a 500
        /// fault otherwise. It then restores the thread principal captured on entry, so the check
        /// leaves the caller's principal in place.
        /// </summary>
        internal static void Validate()
        {
            IPrincipal currentPrincipal = Thread.CurrentPrincipal;

            BacchusPrincipal principal = new BacchusPrincipal();
            if (OblaVo.Bacchus.BusinessObjects.Common.LoginAvailabilityInfo.GetLoginAvailabilityInfo().AvailableConnections == null)
            {
                throw ServiceException.ServerError();
            }

            Thread.CurrentPrincipal = currentPrincipal;
        }

        #endregion Protected Functions
    }
}
