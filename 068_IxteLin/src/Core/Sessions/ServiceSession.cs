/*
 * Opens an authenticated session for one service request and checks the current user's command
 * permissions. The constructors call Init, which validates the service, decodes the text token and
 * starts an authentication session of the matching kind. Init then points the static
 * ConditionTranslator identity provider at the current identity and refreshes the authorisation
 * manager. Dispose ends the session and clears that static provider, so each session should be
 * disposed once the request is done. Each permission check compares a command with the user's own
 * permissions and an optional list of object-level commands.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;

using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.Common.Security;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Filters.Conditions;

using GotDotNet.ApplicationBlocks.Data;

using IxteLin.Contracts.Fault;
using IxteLin.Core.Utils;

namespace IxteLin.Core.Sessions
{
    internal class ServiceSession : IDisposable
    {
        bool _ignoreExpired;
        /// <summary>
        /// Stays empty until a Start call returns an ID, and Init treats an empty value as failed
        /// authentication.
        /// </summary>
        string _authenticationSessionID = string.Empty;

        #region Constructors

        protected ServiceSession ()
        {
        }

        internal ServiceSession (string token)
        {
            Init(token);
        }

        //This constructor is needed for SSO. For SSO, after we verify the user token in the
        //Login.asmx.cs file, we must ignore the 'Expired' state of the user and log the person in
        internal ServiceSession(string token, bool ignoreExpired)
        {
            // Must be set before Init runs, because Init passes it on for the LorbeLia and
            // WindowsUsernameAndPassword token types.
            this._ignoreExpired = ignoreExpired;
            Init(token);
        }
        #endregion

        #region Initial Session Settings

        protected void InitAnonymous (string db)
        {
            /*
             * LorbeLia WebService requests are moderated by Qualtalk.
             * That's why there's no point in checking/authenticating clients on a per request basis here.
             */
            ServiceValidator.Validate();

            this._authenticationSessionID = Authentication.Start(db);
        }

        protected void Init (string token)
        {
            /*
              * LorbeLia WebService requests are moderated by Qualtalk.
              * That's why there's no point in checking/authenticating clients on a per request basis here.
              */
            ServiceValidator.Validate();

            var tokenObj = AuthenticationToken.FromTextToken(token);
            // A token type not listed here starts no session, which leaves the ID empty so that
            // the check below reports an authentication failure.
            switch (tokenObj.TokenType)
            {
                case AuthenticationTokenType.Anonymous:
                    _authenticationSessionID = Authentication.Start(tokenObj.Database);
                    break;
                case AuthenticationTokenType.LorbeLia:
                    _authenticationSessionID = Authentication.Start(tokenObj.UserName, tokenObj.Password, tokenObj.Database, _ignoreExpired);
                    break;
                case AuthenticationTokenType.Windows:
                    _authenticationSessionID = Authentication.Start(tokenObj.UserName, tokenObj.Database);
                    break;
                case AuthenticationTokenType.WindowsUsernameAndPassword:
                    _authenticationSessionID = Authentication.StartWindowsUserAndPassword(tokenObj.UserName, tokenObj.Password, tokenObj.Database, _ignoreExpired);
                    break;
                case AuthenticationTokenType.ExternalSSO:
                {
                    string userUpn;
                    _authenticationSessionID = Authentication.StartSSO(tokenObj.Password, tokenObj.Database, out userUpn);
                    break;
                }
            }

            // An empty ID from any Start call, or from an unmatched token type, is passed to
            // Global.Throw with AuthenticationFailure.
            if (_authenticationSessionID == string.Empty)
                Global.Throw(@"User could not be authenticated.", ServiceFaultCode.AuthenticationFailure);

            // Set only after authentication succeeds. The provider is static, so every session
            // shares it, and Dispose resets it to null.
            ConditionTranslator.IdentityProvider = IdentityUtils.Instance();
            AuthorisationManager.Instance.Refresh();
        }
        #endregion

        #region IDisposable Members

        public void Dispose ()
        {
            // Ends the session that Init started, using the ID Init stored.
            Authentication.End(_authenticationSessionID);
            ConditionTranslator.IdentityProvider = null;
        }

        #endregion

        #region Permissions & Security

        /// <summary>
        /// The forms without object security check the user's own permissions only.
        /// </summary>
        internal void VerifyPermission (SecurableCommandID command)
        {
            // Passing an empty object list means only the user's own permissions can grant the
            // command.
            VerifyPermission(command, new SecurableCommandID[0]);
        }

        internal bool VerifyHasPermission (SecurableCommandID command)
        {
            return VerifyHasPermission(command, new SecurableCommandID[0]);
        }

        internal void VerifyAllPermissions (SecurableCommandID[] permissionsToVerify)
        {
            VerifyAllPermissions(permissionsToVerify, new SecurableCommandID[0]);
        }

        internal void VerifyPermission (SecurableCommandID command, SecurableCommandID[] objectSecurityInfo)
        {
            if (HasInsufficientPermission(command, objectSecurityInfo))
                ThrowInsufficientPermissionException();
        }

        internal bool VerifyHasPermission (SecurableCommandID command, SecurableCommandID[] objectSecurityInfo)
        {
            if (HasInsufficientPermission(command, objectSecurityInfo))
                return false;

            return true;
        }

        internal void VerifyAllPermissions (SecurableCommandID[] permissionsToVerify, SecurableCommandID[] objectSecurityInfo)
        {
            // An empty array checks nothing and passes; otherwise the first command that is
            // missing throws.
            foreach (var permission in permissionsToVerify)
                VerifyPermission(permission, objectSecurityInfo);
        }

        internal void VerifyAnyPermission (SecurableCommandID[] permissionsToVerify, SecurableCommandID[] objectSecurityInfo)
        {
            // Throws only when every command is insufficient. For example, with commands [A, B]
            // and a user who holds B, the check passes. An empty array has no match, so it always
            // throws.
            if (!permissionsToVerify.Any(command => !HasInsufficientPermission(command, objectSecurityInfo)))
                ThrowInsufficientPermissionException();
        }

        internal bool HasInsufficientPermission (SecurableCommandID command, SecurableCommandID[] objectSecurityInfo)
        {
            var nisPermissions = (SecurableCommandID[])SecurityInfoCollection.GetNISPermissions().ToArray(typeof(SecurableCommandID));
            // Returns true only when the command appears in neither list. For example, if the user
            // holds [A, X], checking X gives false, and checking Y with objectSecurityInfo [Y]
            // also gives false. The user's permissions are read again on every call.
            return !nisPermissions.Any(item => item == command) && !objectSecurityInfo.Any(item => item == command);
        }
        #endregion

        #region Private Methods

        internal string GetLoggedInUpn (string username, string database)
        {
            // Picks the connection whose DisplayName equals the database. A null result from the
            // proxy and a missing match both end in "Invalid Database", and SingleOrDefault throws
            // if two connections share that name.
            var serviceConnectionInfo = ApplicationServerClientProxy.DefaultInstance().GetLoginAvailabiltyInfo( out _ )?.OfType<ServicedConnectionInfo>().SingleOrDefault(x => x.DisplayName == database);
            
            if (serviceConnectionInfo == null)
            {
                throw new Exception("Invalid Database");
            }

            string upn = "";
            var helper = AdoHelper.CreateHelper(serviceConnectionInfo.Provider);
            using (var connection = helper.GetConnection(serviceConnectionInfo.ConnectionString))
            {
                connection.Open();

                try {
                    var paramUserName = helper.GetParameter("@UserName", username);

                    // Runs a parameterised query and reads only the first row. If no row comes
                    // back, it throws "User not found".
                    using (var reader = new SafeDataReader(helper.ExecuteReader(connection, CommandType.Text, "SELECT UserPrincipleName FROM Person WHERE UserName = @UserName", paramUserName)))
                    {
                        if (reader.Read())
                            upn = reader.GetString("UserPrincipleName");
                        else
                            throw new Exception("User not found");
                    }
                }
                finally {
                    connection.Close();
                }
            }

            return upn;
        }

        private void ThrowInsufficientPermissionException ()
        {
            Global.Throw("Insufficient permission to perform requested operation", ServiceFaultCode.InsufficientPermission);
        }

        #endregion
    }
}
