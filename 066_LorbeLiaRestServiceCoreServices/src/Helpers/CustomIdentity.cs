/*
 * Identity that only carries a username and password from the request to the session code. It
 * reports an empty name, a fixed "Custom" authentication type and never authenticated, so the real
 * check happens when ServiceSession logs in with these credentials.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Security.Principal;
using System.ServiceModel;

namespace LorbeLiaRestService.CoreServices.Helpers
{
    public class CustomIdentity : IIdentity
    {
        #region Public Properties

        public string UserName { get; set; }

        public string Password { get; set; }

        #endregion Public Properties

        #region IIdentity Members

        public string Name
        {
            get { return String.Empty; }
        }

        public string AuthenticationType
        {
            get { return "Custom"; }
        }

        public bool IsAuthenticated
        {
            get { return false; }
        }

        #endregion IIdentity Members

        #region Public Functions

        public CustomIdentity()
        {
        }
        #endregion Public Functions
    }
}
