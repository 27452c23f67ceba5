using System;
using System.Security.Authentication;
using System.Security.Principal;
using System.Threading;
using System.Security.Claims;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>Active Service Client Principal Token</summary>
    [Serializable]
    public sealed class BacchusIdentityServerPrincipal : IDisposable
    {
        /// <summary>Gets or sets the original principal.</summary>
        /// <value>The original principal.</value>
        public IPrincipal OriginalPrincipal { get; private set; }

        /// <summary>Gets or sets the password validator.</summary>
        /// <value>The password validator.</value>
        public static IPasswordValidator PasswordValidator { get; set; }

        /// <summary>Initializes a new instance of the <see cref="BacchusIdentityServerPrincipal" /> class.</summary>
        public BacchusIdentityServerPrincipal()
        {
            // A nested scope on a thread already signed in as an identity-server client reuses
            // that principal instead of logging in again.
            BacchusPrincipal currentPrincipal = Thread.CurrentPrincipal as BacchusPrincipal;

            if (currentPrincipal != null && currentPrincipal.Identity != null)
            {
                BacchusIdentity currentIdentity = currentPrincipal.Identity as BacchusIdentity;
                if (currentIdentity != null && currentIdentity.IsAuthenticated && currentIdentity.ClientType == ClientType.IdentityServer)
                {
                    // Dispose restores this same principal, so a nested scope leaves the outer
                    // login in place.
                    OriginalPrincipal = Thread.CurrentPrincipal;
                    return;
                }
            }

            // Without a named claims identity, an unauthenticated identity-server principal is set
            // up and the caller's principal is kept for Dispose.
            if (!(Thread.CurrentPrincipal is ClaimsPrincipal principal) || string.IsNullOrEmpty(principal.Identity?.Name))
            {
                OriginalPrincipal = Thread.CurrentPrincipal;
                // The instance is not kept; the constructor is relied on to install itself as the
                // thread principal.
                new BacchusPrincipal(ClientType.IdentityServer);
            }
            else
            {
                // The claim name is expected as "database;username;x" or
                // "database;username;x;authMode"; the third part is not read here.
                var nameParts = principal.Identity.Name.Split(';');
                if (nameParts.Length < 3)
                {
                    throw new AuthenticationException();
                }
                var database = nameParts[0];
                var username = nameParts[1];
                // A fourth part is parsed case-insensitively, so "windows" and "Windows" both
                // work; an unknown name makes Enum.Parse throw.
                var originalAuthMode = nameParts.Length == 4 ? (AuthenticationMode)Enum.Parse(typeof(AuthenticationMode), nameParts[3], true) : AuthenticationMode.None;
                
                if (principal.Identity.IsAuthenticated)
                {
                    // The claims identity is already authenticated, so impersonation is used with
                    // no password and expiry is not checked.
                    Login(AuthenticationMode.Custom, database, username, null, true, true, originalAuthMode);
                }
            }
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="BacchusIdentityServerPrincipal" /> class with AuthenticationMode.Windows.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="windowsUsername">The windows username.</param>
        public BacchusIdentityServerPrincipal(string database, string windowsUsername) : this(AuthenticationMode.Windows, database, windowsUsername, null, false)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="BacchusIdentityServerPrincipal" /> class with AuthenticationMode.Custom used for impersonation only.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="impersonateUsername">The impersonate username.</param>
        /// <param name="ignoreExpired">if set to <c>true</c> [ignore expired].</param>
        /// <param name="impersonating">if set to <c>true</c> [impersonating].</param>
        public BacchusIdentityServerPrincipal(string database, string username, string password, bool ignoreExpired, bool impersonating,
                                                                            string impersonateUsername)
        {
            // Impersonated logins always record Windows as the original mode, whatever mode the
            // caller first used.
            Login(AuthenticationMode.Custom, database, username, password, ignoreExpired, impersonating, AuthenticationMode.Windows, impersonateUsername);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BacchusIdentityServerPrincipal" /> class with AuthenticationMode.Ldap.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="windowsUsername">The windows username.</param>
        /// <param name="windowsPassword">The windows password.</param>
        public BacchusIdentityServerPrincipal(string database, string windowsUsername, string windowsPassword) : this(AuthenticationMode.Ldap, database, windowsUsername, windowsPassword, false)
        {
        }


        /// <summary>Initializes a new instance of the <see cref="BacchusIdentityServerPrincipal" /> class with  AuthenticationMode.Custom.</summary>
        /// <param name="database">The database.</param>
        /// <param name="lorbeliaUsername">The lorbelia username.</param>
        /// <param name="lorbeliaPassword">The lorbelia password.</param>
        /// <param name="ignoreExpired">if set to <c>true</c> [ignore expired].</param>
        public BacchusIdentityServerPrincipal(string database, string lorbeliaUsername, string lorbeliaPassword, bool ignoreExpired) : this(AuthenticationMode.Custom, database, lorbeliaUsername, lorbeliaPassword,
            ignoreExpired)
        {
        }


        /// <summary>Initializes a new instance of the <see cref="BacchusIdentityServerPrincipal" /> class.</summary>
        /// <param name="authMode">The authentication mode.</param>
        /// <param name="database">The database.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        public BacchusIdentityServerPrincipal(AuthenticationMode authMode, string database, string username, string password, bool ignoreExpired)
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
        private void Login(AuthenticationMode authMode, string database, string username, string password, bool ignoreExpired, bool impersonating = false, AuthenticationMode originalAuthMode = AuthenticationMode.None, string impersonateUsername = "")
        {
            // Captured before any login call replaces the thread principal, so Dispose can restore
            // it even if login fails.
            OriginalPrincipal = Thread.CurrentPrincipal;
            if ((string.IsNullOrEmpty(username)) || (string.IsNullOrEmpty(database)))
            {
                throw new AuthenticationException();
            }


            // Only impersonation skips the password check; a plain custom login must supply a
            // password.
            if (authMode == AuthenticationMode.Custom & impersonating)
            {
                BacchusPrincipal.LoginAndUpdateWindowsUser(impersonateUsername, username, password, database, ClientType.IdentityServer);
            }
            else if (authMode == AuthenticationMode.Custom && !impersonating)
            {
                if (string.IsNullOrEmpty(password))
                {
                    throw new AuthenticationException();
                }
                BacchusPrincipal.Login(username, password, database, ClientType.IdentityServer);
            }
            else if (authMode == AuthenticationMode.Windows)
            {
                BacchusPrincipal.Login(username, database, ClientType.IdentityServer);
            }
            else if (authMode == AuthenticationMode.Ldap)
            {
                BacchusPrincipal.LoginLdap(username, password, database, ClientType.IdentityServer);
            }
            

            // Each login call is expected to set Thread.CurrentPrincipal; success is judged from
            // it afterwards.
            if (!Thread.CurrentPrincipal.Identity.IsAuthenticated)
            {
                if (authMode == AuthenticationMode.Windows)
                {
                    throw new InvalidWindowsAuthentication();
                }
                if (authMode == AuthenticationMode.Custom || authMode == AuthenticationMode.Ldap)
                {
                    BacchusIdentity currentIdentity = Thread.CurrentPrincipal.Identity as BacchusIdentity;
                    // A UserID of -1 means no user was matched, so no attempt count is reported
                    // for it.
                    if (currentIdentity != null && currentIdentity.UserID != -1)
                    {
                        // int.MaxValue means lockout is not being counted for this user, so only
                        // the generic failure is thrown.
                        if (currentIdentity.LoginFailuresRemaining != int.MaxValue)
                        {
                            // Zero or fewer remaining attempts means the account is locked out;
                            // for example 2 reports two attempts left.
                            if (currentIdentity.LoginFailuresRemaining <= 0)
                            {
                                throw new UserLockedOutException();
                            }
                            throw new AuthenticationWithRemainAttemptException(currentIdentity.LoginFailuresRemaining);
                        }
                    }
                }
                throw new AuthenticationException();
            }
            // Expiry is checked only after a successful login, because it reads the signed-in
            // identity.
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
            // With no validator configured, the password is treated as failing instead of being
            // passed.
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
            // Restores the caller's principal; this class does not log the session out, unlike the
            // API principal.
            if (OriginalPrincipal != null)
            {
                Thread.CurrentPrincipal = OriginalPrincipal;
            }
        }
    }
}
