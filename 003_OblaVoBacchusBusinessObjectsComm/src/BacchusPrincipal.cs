/*
 * Builds the thread's security principal for each sign-in route and records it in the static
 * MyPrincipal. Each static login or re-authentication method picks a protected constructor by
 * credential kind: user name with hash, token Guid, SSO tokens, or a Windows or LDAP name. Every
 * constructor first installs the new principal as Thread.CurrentPrincipal, changing app-domain
 * policy for all client types except Api and IdentityServer. Only then does it load its
 * BacchusIdentity. Password routes go through HashForUser, which reads the stored hash version and
 * hash through the nested UserPasswordLoader and derives the hash passed to the identity load.
 */
using System;
using System.Data;
using System.Security.Principal;
using System.Threading;
using CSLA;
using OblaVo.Bacchus.Security.Common;

#pragma warning disable 0618

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Marked serializable so the principal and its identity field can be serialized by value.
    /// </summary>
    [Serializable()]
    public class BacchusPrincipal : IPrincipal
    {
        #region IPrincipal Impl

        /// <summary>
        /// Assigned by each constructor that loads an identity, and only after this principal is
        /// already the thread principal. It stays null for principals made by the parameterless or
        /// ClientType-only constructors, so their Identity returns null.
        /// </summary>
        protected BacchusIdentity mIdentity;
        public IIdentity Identity => mIdentity;

        /// <summary>
        /// Returns false for every role name, so role checks on this principal never pass.
        /// </summary>
        public bool IsInRole(string role) => false;

        #endregion

        #region Login/Logout

        /// <summary>
        /// Derives the hash handed to the identity load from the stored record. If the stored
        /// version is 1 and a password is given, the result is SHA512 over GetHash(password). Any
        /// other version with a password gives SHA512 over the password. With no password, Api and
        /// IdentityServer clients get the stored hash. With no record, the result is an empty
        /// string. For example, LoginApiUser passes an empty password, so it receives the stored
        /// PasswordHash unchanged.
        /// </summary>
        protected static string HashForUser(string username, string password, string connectionId, ClientType clientType)
        {
            var passwordHash = string.Empty;
            // Captured so it can be put back at the end, because constructing the temporary
            // principal below replaces Thread.CurrentPrincipal.
            System.Security.Claims.ClaimsPrincipal claimsPrincipal = Thread.CurrentPrincipal as System.Security.Claims.ClaimsPrincipal;

            if (claimsPrincipal != null)
            {
                if (clientType == ClientType.Api || clientType == ClientType.IdentityServer)
                {
                    // The constructor sets Thread.CurrentPrincipal to this new principal, skipping
                    // the app-domain changes for these two client types. As a result, the session
                    // lookup below runs under a BacchusPrincipal whose Identity is null.
                    var principal = new BacchusPrincipal(clientType);                   
                }
            }

            // The result is cast to UserPasswordLoader, and a null result skips every branch
            // below. The criteria key the lookup by user name and connection id.
            var userInfo = (UserPasswordLoader)CSLAUtils.Session.Session2.Instance().TryGetObject(new UserPasswordLoader.Criteria(username, connectionId));

            if (userInfo != null && !string.IsNullOrEmpty(password) && userInfo.PasswordHashVersion == 1)
            {
                // Version 1 hashes are nested: the password first goes through GetHash, and that
                // result is hashed again with SHA512.
                passwordHash = Utilities.Cryptography.GetHash<System.Security.Cryptography.SHA512Managed>(Utilities.Cryptography.GetHash(password));
            }
            else if (userInfo != null && !string.IsNullOrEmpty(password))
            {
                // Any other version hashes the plain password once with SHA512. This includes 0,
                // which is what a loader holds when the Person query found no row.
                passwordHash = Utilities.Cryptography.GetHash<System.Security.Cryptography.SHA512Managed>(password);
            }
            else if (userInfo != null)
            {
                // With no password, only Api and IdentityServer clients reuse the stored hash;
                // other client types return the empty string.
                if (clientType == ClientType.Api || clientType == ClientType.IdentityServer)
                {
                    passwordHash = userInfo.PasswordHash;
                }
            }

            if (claimsPrincipal != null)
            {
                // The temporary principal exists only when a claims principal was present, so this
                // restore undoes exactly that swap.
                Thread.CurrentPrincipal = claimsPrincipal;
            }

            return passwordHash;
        }

        /// <summary>
        /// Uses a fixed connection id and the LegacyWindows client type.
        /// </summary>
        public static void LoginTests(string username, string password)
        {
            Login(username, password, "UnitTest", ClientType.LegacyWindows);
        }

        /// <summary>
        /// Derives the hash first, then the constructor installs the principal and loads the
        /// identity in Username mode with no current user.
        /// </summary>
        public static void Login(string username, string password, string connectionId, ClientType clientType = ClientType.LegacyWindows)
        {    
            var passwordHash = HashForUser(username, password, connectionId, clientType);

            MyPrincipal = new BacchusPrincipal(username, passwordHash, connectionId, "", clientType, AuthenticationMode.Username);
        }

        /// <summary>
        /// No hashing: the token Guid goes straight to the identity load in SingleSignOn mode.
        /// </summary>
        public static void Login(Guid userIdentityToken, string connectionId, ClientType clientType)
        {
            MyPrincipal = new BacchusPrincipal(userIdentityToken, connectionId, clientType, AuthenticationMode.SingleSignOn);
        }

        /// <summary>
        /// No user name or hash is involved; the identity and access tokens go to LoadSSOIdentity
        /// in OktaSso mode with an empty current user.
        /// </summary>
        public static void LoginSSO(string connectionId, string identityToken, string accessToken, ClientType clientType = ClientType.LegacyWindows)
        {
            MyPrincipal = new BacchusPrincipal(connectionId, "", clientType, identityToken, accessToken, originalAuthMode: AuthenticationMode.OktaSso);
        }

        /// <summary>
        /// Skips HashForUser, so passwordHash reaches LoadIdentity exactly as given, in the same
        /// slot the other Username-mode routes fill with HashForUser output.
        /// </summary>
        public static void LoginWithHash(string username, string passwordHash, string connectionID, ClientType clientType = ClientType.LegacyWindows)
        {
            MyPrincipal = new BacchusPrincipal(username, passwordHash, connectionID, "", clientType, AuthenticationMode.Username);
        }

        /// <summary>
        /// Escalation takes the default branch in the constructor, so like the legacy types it
        /// changes the app-domain principal policy.
        /// </summary>
        internal static void LoginEscalation(string username, string passwordHash, string connectionID)
        {
            MyPrincipal = new BacchusPrincipal(username, passwordHash, connectionID, "", ClientType.Escalation, AuthenticationMode.Username);
        }
        
        /// <summary>
        /// The empty password makes HashForUser return the user's stored hash, so no password is
        /// needed; originalAuthMode is passed on to the identity load.
        /// </summary>
        internal static void LoginApiUser(string username, string connectionId, AuthenticationMode originalAuthMode)
        {
            var passwordHash = HashForUser(username, string.Empty, connectionId, ClientType.Api);
            MyPrincipal = new BacchusPrincipal(username, passwordHash, connectionId, "", ClientType.Api, originalAuthMode);
        }
        /// <summary>
        /// Same as LoginApiUser but with the IdentityServer client type, which also keeps the app
        /// domain untouched.
        /// </summary>
        internal static void LoginIdentityServerUser(string username, string connectionId, AuthenticationMode originalAuthMode)
        {
            var passwordHash = HashForUser(username, string.Empty, connectionId, ClientType.IdentityServer);
            MyPrincipal = new BacchusPrincipal(username, passwordHash, connectionId, "", ClientType.IdentityServer, originalAuthMode);
        }

        /// <summary>
        /// Same hashing as Login, but currentUser is passed on to the identity load.
        /// </summary>
        public static void ReAuthenticate(string username, string password, string connectionId, string currentUser, ClientType clientType)
        {        
            var passwordHash = HashForUser(username, password, connectionId, clientType);
            MyPrincipal = new BacchusPrincipal(username, passwordHash, connectionId, currentUser, clientType, AuthenticationMode.Username);
        }

        public static void Login(string windowsPrincipalName, string connectionID)
        {
            Login(windowsPrincipalName, connectionID, ClientType.LegacyWindows);
        }

        public static void Login(string windowsPrincipalName, string connectionID, ClientType clientType)
        {
            // Windows mode with no lorbelia user name, so the constructor never calls HashForUser
            // and the password stays empty.
            MyPrincipal = new BacchusPrincipal(windowsPrincipalName, connectionID, clientType, AuthenticationMode.Windows, "");
        }

        public static void ReAuthenticate(string windowsPrincipalName, string connectionID, string currentUser, ClientType clientType)
        {
            MyPrincipal = new BacchusPrincipal(windowsPrincipalName, connectionID, clientType, AuthenticationMode.Windows, currentUser);
        }

        public static void ReAuthenticate(string connectionID, string currentUser, ClientType clientType, string identityToken, string accessToken)
        {
            MyPrincipal = new BacchusPrincipal(connectionID, currentUser, clientType, identityToken, accessToken);
        }

        /// <summary>
        /// SingleSignOn mode with a lorbelia user name. The constructor therefore hashes
        /// lorbeliaPassword through HashForUser for that name before loading the identity.
        /// </summary>
        public static void LoginAndUpdateWindowsUser(string windowsPrincipalName, string lorbeliaUsername, string lorbeliaPassword, string connectionID, ClientType clientType)
        {
            MyPrincipal = new BacchusPrincipal(windowsPrincipalName, connectionID, clientType, AuthenticationMode.SingleSignOn, "", lorbeliaUsername, lorbeliaPassword);
        }

        public static void LoginLdap(string windowsPrincipalName, string windowsPassword, string connectionID, ClientType clientType)
        {
            // No lorbelia user name, so HashForUser is skipped and the Windows password reaches
            // the identity load as given.
            MyPrincipal = new BacchusPrincipal(windowsPrincipalName, connectionID, clientType, AuthenticationMode.Ldap, "", password: windowsPassword);
        }

        public static void LoginAndUpdateLdapUser(string windowsPrincipalName, string lorbeliaUsername, string lorbeliaPassword, string connectionID, ClientType clientType)
        {
            // With a lorbelia user name, lorbeliaPassword is hashed for that account before the
            // LDAP identity load.
            MyPrincipal = new BacchusPrincipal(windowsPrincipalName, connectionID, clientType, AuthenticationMode.Ldap, "", lorbeliaUsername, lorbeliaPassword);
        }

        public static void ReAuthenticateLDAP(string windowsPrincipalName, string windowsPassword, string connectionID, string currentUser, ClientType clientType)
        {
            MyPrincipal = new BacchusPrincipal(windowsPrincipalName, connectionID, clientType, AuthenticationMode.Ldap, currentUser, password: windowsPassword);
        }
               
        /// <summary>
        /// Clears only the thread principal; MyPrincipal keeps the last principal a login assigned.
        /// </summary>
        public static void Logout()
        {       
            Thread.CurrentPrincipal = null;
        }

        #endregion

        #region Con Des
       
        public BacchusPrincipal() : this(ClientType.Undefined) { }

        /// <summary>
        /// For client types other than Api and IdentityServer, the app domain gets the
        /// UnauthenticatedPrincipal policy. If the previous thread principal was not a
        /// BacchusPrincipal, this principal also becomes the domain's default thread principal.
        /// AppDomain.SetThreadPrincipal throws once a default has been set, and the empty catch
        /// absorbs that.
        /// </summary>
        public BacchusPrincipal(ClientType clientType)
        {
            // Save the current Principal
            var currentDomain = System.Threading.Thread.GetDomain();
            var currentPrincipal = Thread.CurrentPrincipal;

            switch (clientType)
            {
                case ClientType.Api:
                case ClientType.IdentityServer:
                    break;

                default:

                    currentDomain.SetPrincipalPolicy(PrincipalPolicy.UnauthenticatedPrincipal);
                    break;
            }

            // Set before any identity exists, so while a constructor loads its identity the
            // current principal's Identity is null.
            Thread.CurrentPrincipal = this;

            switch (clientType)
            {
                case ClientType.Api:
                case ClientType.IdentityServer:
                    break;

                default:
                    try
                    {
                        // Only a principal replacing a non-Bacchus principal tries to become the
                        // domain default; logging in again over an existing BacchusPrincipal skips
                        // the attempt.
                        if (!(currentPrincipal is BacchusPrincipal)) 
                        {
                            currentDomain.SetThreadPrincipal(this);
                        }
                    }
                    catch { }
                    break;
            }
        }

        /// <summary>
        /// Runs the same thread-principal sequence, then loads the identity from user name and
        /// hash. The load runs with this principal already current and its Identity still null.
        /// </summary>
        protected BacchusPrincipal(string username, string passwordHash, string connectionID, string currentUser, ClientType clientType, AuthenticationMode originalAuthMode = AuthenticationMode.Username)
        {
            // Save the current Principal
            var thisPrincipal = Thread.CurrentPrincipal;
            var ThisThreadDomain = System.Threading.Thread.GetDomain();
            switch (clientType)
            {
                case ClientType.Api:
                case ClientType.IdentityServer:
                    break;

                default:

                    ThisThreadDomain.SetPrincipalPolicy(PrincipalPolicy.UnauthenticatedPrincipal);
                    break;
            }

            Thread.CurrentPrincipal = this;

            switch (clientType)
            {
                case ClientType.Api:
                case ClientType.IdentityServer:
                    break;

                default:
                    try
                    {
                        if (!(thisPrincipal is BacchusPrincipal)) 
                        {
                            ThisThreadDomain.SetThreadPrincipal(this);
                        }
                    }
                    catch { }
                    break;
            }
            var identity = Thread.CurrentPrincipal.Identity as BacchusIdentity;
            bool b = identity != null;


                this.mIdentity = BacchusIdentity.LoadIdentity(username, passwordHash, connectionID, currentUser, clientType, originalAuthMode);


            identity = Thread.CurrentPrincipal.Identity as BacchusIdentity;
            b = identity != null;
        }

        /// <summary>
        /// Reads the stored password hash version and hash for one user name from the Person table
        /// on the connection the criteria name. A missing row leaves PasswordHashVersion at 0 and
        /// PasswordHash null.
        /// </summary>
        [Serializable()]
        private class UserPasswordLoader
        {
            #region "Construction Stuff"

            /// <summary>
            /// No public construction; the CSLA data portal creates the instance before calling
            /// DataPortal_Fetch.
            /// </summary>
            private UserPasswordLoader()
            { }

            protected void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
            { }

            protected void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs args)
            { }

            #endregion

            #region "Data Access"

            /// <summary>
            /// Resolves the connection string and database type for the criteria's connection id
            /// through the application server client. It then runs the query and fills the
            /// properties from the first matching row only.
            /// </summary>
            protected void DataPortal_Fetch(object criteria)
            {
                var crit = criteria as Criteria;

                var connectionInfo = ServiceClient.ApplicationServerClientProxy.DefaultInstance().GetConnection(crit._connectionId);

                using (var connection = DataAccess.ConnectionFactory.GetConnection(connectionInfo.ConnectionString,
                            connectionInfo.DBType))
                {
                    connection.Open();

                    try
                    {
                        var cmd = connection.CreateCommand();
                        cmd.CommandText = @"SELECT 
                                                 [PasswordHashVersion] 
                                                ,[PasswordHash] 
                                            FROM 
                                                Person 
                                            WHERE 
                                                [UserName] = @UserName";
                        // CommandTimeout is in seconds, so 6000 allows the query up to 100
                        // minutes.
                        cmd.CommandTimeout = 6000;
                        cmd.CommandType = CommandType.Text;
                        cmd.Connection = connection;

                        // The user name is bound as a parameter rather than placed into the SQL
                        // text.
                        cmd.Parameters.Add(
                            DataAccess.ConnectionFactory.GetParameter("@UserName", crit._userName, string.Empty, "Sql"));

                        using (var dr = cmd.ExecuteReader())
                        {
                            // If no user matches, both properties keep their defaults, 0 and null,
                            // which HashForUser then treats as a non-version-1 record.
                            if (!dr.Read())
                                return;

                            // Column indexes follow the SELECT list: 0 is PasswordHashVersion and
                            // 1 is PasswordHash.
                            PasswordHashVersion = dr.GetInt32(0);
                            PasswordHash = dr.GetString(1);
                        }
                    }
                    finally
                    {
                        // Runs on the early return too; the using block still disposes the
                        // connection afterwards.
                        connection.Close();
                    }
                }
            }

            #endregion

            #region  "Data Access Criteria"

            /// <summary>
            /// Carries the user name and connection id into the fetch; the base call names
            /// UserPasswordLoader as the type the data portal builds.
            /// </summary>
            [Serializable()]
            internal class Criteria : CriteriaBase
            {
                public readonly string _userName;
                public readonly string _connectionId;

                public Criteria(string username, string connectionID) : base(typeof(UserPasswordLoader))
                {
                    _userName = username;
                    _connectionId = connectionID;
                }
            }

            #endregion

            #region "Properties"

            public int PasswordHashVersion { get; private set; }
            public string PasswordHash { get; private set; }

            #endregion
        }

        /// <summary>
        /// Installs the principal the same way, then loads the identity from the identity and
        /// access tokens, with no user name or password.
        /// </summary>
        protected BacchusPrincipal(string connectionID, string currentUser,
            ClientType clientType, string identityToken, string accessToken, AuthenticationMode originalAuthMode = AuthenticationMode.OktaSso)
        {
            // Save the current Principal
            var thisPrincipal = Thread.CurrentPrincipal;
            var ThisThreadDomain = System.Threading.Thread.GetDomain();
            switch (clientType)
            {
                case ClientType.Api:
                case ClientType.IdentityServer:
                    break;

                default:

                    ThisThreadDomain.SetPrincipalPolicy(PrincipalPolicy.UnauthenticatedPrincipal);
                    break;
            }

            Thread.CurrentPrincipal = this;

            switch (clientType)
            {
                case ClientType.Api:
                case ClientType.IdentityServer:
                    break;

                default:
                    try
                    {
                        if (!(thisPrincipal is BacchusPrincipal)) 
                        {
                            ThisThreadDomain.SetThreadPrincipal(this);
                        }
                    }
                    catch { }
                    break;
            }

            var identity = Thread.CurrentPrincipal.Identity as BacchusIdentity;
            bool b = identity != null;
            this.mIdentity = BacchusIdentity.LoadSSOIdentity(connectionID, currentUser, clientType, identityToken,
                accessToken, originalAuthMode: originalAuthMode);
            identity = Thread.CurrentPrincipal.Identity as BacchusIdentity;
            b = identity != null;
        }
        /// <summary>
        /// Installs the principal the same way. password is replaced by a HashForUser result only
        /// when lorbeliaUserName is given; otherwise it passes through unchanged, as with
        /// LoginLdap's Windows password.
        /// </summary>
        protected BacchusPrincipal(string windowsIdentityName, string connectionID, ClientType clientType,
            AuthenticationMode authMode, string currentUser, string lorbeliaUserName = "", string password = "")
        {
            // Save the current Principal
            var ThisThreadDomain = System.Threading.Thread.GetDomain();
            var thisPrincipal = Thread.CurrentPrincipal;
            switch (clientType)
            {
                case ClientType.Api:
                case ClientType.IdentityServer:
                    break;

                default:

                    ThisThreadDomain.SetPrincipalPolicy(PrincipalPolicy.UnauthenticatedPrincipal);
                    break;
            }

            Thread.CurrentPrincipal = this;

            switch (clientType)
            {
                case ClientType.Api:
                case ClientType.IdentityServer:
                    break;

                default:
                    try
                    {
                        if (!(thisPrincipal is BacchusPrincipal)) 
                        {
                            ThisThreadDomain.SetThreadPrincipal(this);
                        }
                    }
                    catch { }
                    break;
            }

            // The hash is derived for the lorbelia user name, not the Windows name, since that
            // name is the one whose stored hash version HashForUser looks up.
            if (!string.IsNullOrEmpty(lorbeliaUserName))
                password = HashForUser(lorbeliaUserName, password, connectionID, clientType);
            this.mIdentity = BacchusIdentity.LoadIdentity(windowsIdentityName, lorbeliaUserName, password, connectionID,
                currentUser, clientType, authMode);
        }

        /// <summary>
        /// Loads the identity by token Guid with an empty current user. mode defaults to Username,
        /// but the Guid Login passes SingleSignOn.
        /// </summary>
        protected BacchusPrincipal(Guid userIdentityToken, string connectionID, ClientType clientType,
            AuthenticationMode mode = AuthenticationMode.Username)
        {
            // Save the current Principal
            var thisPrincipal = Thread.CurrentPrincipal;
            var ThisThreadDomain = System.Threading.Thread.GetDomain();
            switch (clientType)
            {
                case ClientType.Api:
                case ClientType.IdentityServer:
                    break;

                default:

                    ThisThreadDomain.SetPrincipalPolicy(PrincipalPolicy.UnauthenticatedPrincipal);
                    break;
            }

            Thread.CurrentPrincipal = this;

            switch (clientType)
            {
                case ClientType.Api:
                case ClientType.IdentityServer:
                    break;

                default:
                    try
                    {
                        if (!(thisPrincipal is BacchusPrincipal)) 
                        {
                            ThisThreadDomain.SetThreadPrincipal(this);
                        }
                    }
                    catch { }
                    break;
            }
            var identity = Thread.CurrentPrincipal.Identity as BacchusIdentity;
            bool b = identity != null;
            this.mIdentity = BacchusIdentity.LoadIdentity(userIdentityToken, connectionID, string.Empty, clientType,
                mode);
            identity = Thread.CurrentPrincipal.Identity as BacchusIdentity;
            b = identity != null;
        }
        
        #endregion

        /// <summary>
        /// Each static login and re-authentication method assigns the principal it built here. As a
        /// static field it is shared by all threads, unlike Thread.CurrentPrincipal, and Logout
        /// leaves it unchanged.
        /// </summary>
        public static BacchusPrincipal MyPrincipal;
    }
}
