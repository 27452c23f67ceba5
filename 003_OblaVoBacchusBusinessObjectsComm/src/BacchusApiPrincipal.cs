using System;
using System.Security.Authentication;
using System.Security.Principal;
using System.Threading;
using System.Security.Claims;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>Active API Client Principal Token</summary>
    [Serializable]
    public sealed class BacchusApiPrincipal : IDisposable
    {
        /// <summary>
        /// True when an authenticated API session was already on the thread; Dispose then leaves
        /// that session logged in.
        /// </summary>
        private readonly bool _nestedSession;

        /// <summary>Gets or sets the original principal.</summary>
        /// <value>The original principal.</value>
        public IPrincipal OriginalPrincipal { get; private set; }

        /// <summary>Gets or sets the password validator.</summary>
        /// <value>The password validator.</value>
        public static IPasswordValidator PasswordValidator { get; set; }

        /// <summary>Initializes a new instance of the <see cref="BacchusApiPrincipal" /> class.</summary>
        public BacchusApiPrincipal()
        {
            // A nested scope on a thread already signed in as an API client reuses that principal.
            BacchusPrincipal currentPrincipal = Thread.CurrentPrincipal as BacchusPrincipal;

            if (currentPrincipal != null && currentPrincipal.Identity != null)
            {
                BacchusIdentity currentIdentity = currentPrincipal.Identity as BacchusIdentity;
                if (currentIdentity != null && currentIdentity.IsAuthenticated && currentIdentity.ClientType == ClientType.Api)
                {
                    OriginalPrincipal = Thread.CurrentPrincipal;
                    // Marks the session as borrowed so Dispose restores it without logging it out.
                    _nestedSession = true;
                    return;
                }
            }

            // Without a named claims identity, an unauthenticated API principal is set up and the
            // caller's principal is kept for Dispose.
            if (!(Thread.CurrentPrincipal is ClaimsPrincipal principal) || string.IsNullOrEmpty(principal.Identity?.Name))
            {
                OriginalPrincipal = Thread.CurrentPrincipal;
                new BacchusPrincipal(ClientType.Api);
            }
            else
            {
                // The claim name is expected as "database;username;x" or
                // "database;username;x;authMode"; fewer than three parts fails.
                var nameParts = principal.Identity.Name.Split(';');
                if (nameParts.Length < 3)
                {
                    throw new AuthenticationException();
                }
                var database = nameParts[0];
                var username = nameParts[1];
                // An unknown fourth part makes Enum.Parse throw instead of defaulting to None.
                var originalAuthMode = nameParts.Length == 4 ? (AuthenticationMode)Enum.Parse(typeof(AuthenticationMode), nameParts[3], true) : AuthenticationMode.None;
                

                if (principal.Identity.IsAuthenticated)
                {
                    // Impersonation of an already authenticated claims user needs no password.
                    Login(AuthenticationMode.Custom, database, username, null, true, true, originalAuthMode);
                }
            }
        }

        /// <summary>Initializes a new instance of the <see cref="BacchusApiPrincipal" /> class with AuthenticationMode.Windows.</summary>
        /// <param name="database">The database.</param>
        /// <param name="windowsUsername">The windows username.</param>
        public BacchusApiPrincipal(string database, string windowsUsername) : this(AuthenticationMode.Windows, database, windowsUsername, null, false)
        {
        }


        /// <summary>Initializes a new instance of the <see cref="BacchusApiPrincipal" /> class with AuthenticationMode.Ldap.</summary>
        /// <param name="database">The database.</param>
        /// <param name="windowsUsername">The windows username.</param>
        /// <param name="windowsPassword">The windows password.</param>
        public BacchusApiPrincipal(string database, string windowsUsername, string windowsPassword) : this(AuthenticationMode.Ldap, database, windowsUsername, windowsPassword, false)
        {
        }


        /// <summary>Initializes a new instance of the <see cref="BacchusApiPrincipal" /> class with AuthenticationMode.Custom.</summary>
        /// <param name="database">The database.</param>
        /// <param name="lorbeliaUsername">The lorbelia username.</param>
        /// <param name="lorbeliaPassword">The lorbelia password.</param>
        /// <param name="ignoreExpired">if set to <c>true</c> [ignore expired].</param>
        public BacchusApiPrincipal(string database, string lorbeliaUsername, string lorbeliaPassword, bool ignoreExpired) : this(AuthenticationMode.Custom, database, lorbeliaUsername, lorbeliaPassword,
            ignoreExpired)
        {
        }


        /// <summary>Initializes a new instance of the <see cref="BacchusApiPrincipal" /> class.</summary>
        /// <param name="authMode">The authentication mode.</param>
        /// <param name="database">The database.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        public BacchusApiPrincipal(AuthenticationMode authMode, string database, string username, string password, bool ignoreExpired)
        {
            Login(authMode, database, username, password, ignoreExpired);
        }

        /// <summary>Logins the specified authentication mode.</summary>
        /// <param name="authMode">The authentication mode.</param>
        /// <param name="database">The database.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="ignoreExpired">if set to <c>true</c> [ignore expired].</param>
        /// <exception cref="System.Security.Authentication.AuthenticationException"></exception>
        private void Login(AuthenticationMode authMode, string database, string username, string password, bool ignoreExpired, bool impersonating = false, AuthenticationMode originalAuthMode = AuthenticationMode.None)
        {
            OriginalPrincipal = Thread.CurrentPrincipal;
            if ((string.IsNullOrEmpty(username)) || (string.IsNullOrEmpty(database)))
            {
                throw new AuthenticationException();
            }

            // The API impersonation path passes on the mode taken from the claim name, unlike the
            // identity-server path.
            if (authMode == AuthenticationMode.Custom & impersonating)
            {
                BacchusPrincipal.LoginApiUser(username, database, originalAuthMode);
            }
            else if (authMode == AuthenticationMode.Custom && !impersonating)
            {
                if (string.IsNullOrEmpty(password))
                {
                    throw new AuthenticationException();
                }
                BacchusPrincipal.Login(username, password, database, ClientType.Api);
                
            }
            else if (authMode == AuthenticationMode.Windows)
            {
                BacchusPrincipal.Login(username, database, ClientType.Api);
            }
            else if (authMode == AuthenticationMode.Ldap)
            {
                BacchusPrincipal.LoginLdap(username, password, database, ClientType.Api);
            }

            // Unlike the identity-server principal, every failure here gives the generic exception
            // with no lockout or attempt details.
            if (!Thread.CurrentPrincipal.Identity.IsAuthenticated)
            {
                throw new AuthenticationException();
            }



            // Impersonated sessions never run the password expiry check.
            if (impersonating)
            {
                return;
            }
            if (!ignoreExpired)
            {
                try
                {
                    ValidatePassword();
                }
                catch
                {
                    Dispose();
                    throw;
                }
            }
        }

        

        /// <summary>Validates the password.</summary>
        /// <exception cref="System.Security.Authentication.AuthenticationException"></exception>
        private void ValidatePassword()
        {
            IBacchusIdentity currentIdentity = Thread.CurrentPrincipal.Identity as IBacchusIdentity;
            if (currentIdentity == null || PasswordValidator == null)
            {
                throw new AuthenticationException();
            }
            if (!PasswordValidator.PasswordValid(currentIdentity))
            {
                throw new PasswordExpiredAuthenticationException(currentIdentity.UserID);
            }
        }

        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        public void Dispose()
        {
            // Only sessions opened by this instance are logged out; a borrowed outer session stays
            // active.
            if (!_nestedSession && Thread.CurrentPrincipal.Identity != null && Thread.CurrentPrincipal.Identity is BacchusIdentity)
            {
                ((BacchusIdentity)Thread.CurrentPrincipal.Identity).LogOut();
            }
            // Restored after logout so the thread returns to the caller's principal.
            if (OriginalPrincipal != null)
            {
                Thread.CurrentPrincipal = OriginalPrincipal;
            }
        }
    }
}
