/*
 * Principal wrapping a CustomIdentity built from supplied credentials. Identity has a private
 * setter and is set only in the constructor, so ServiceSession can cast it back to CustomIdentity.
 * IsInRole returns false for every role. OverrideWindowsAuthentication makes ServiceSession use
 * the username-and-password login whatever the configured mode is.
 */
using System.Security.Principal;

namespace LorbeLiaRestService.CoreServices.Helpers
{
    public class CustomPrincipal : IPrincipal
    {
        #region Public Properties

        public bool OverrideWindowsAuthentication { get; set; }

        #endregion Public Properties

        #region Public Functions

        public CustomPrincipal(string username, string password)
        {
            Identity = new CustomIdentity()
            {
                UserName = username,
                Password = password
            };
        }

        #endregion Public Functions

        #region IPrincipal Members

        public bool IsInRole(string role)
        {
            return false;
        }

        public IIdentity Identity
        {
            get;
            private set;
        }

        #endregion IPrincipal Members
    }
}
