using System.Security.Principal;
using System.Threading;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Common.Security;
using OblaVo.Bacchus.Security.Common;

namespace LorbeLiaRestService.CoreServices.Helpers
{
    /// <summary>
    /// Checks a command for the user signed in by the current ServiceSession: allowed when the user
    /// holds the command or the record grants it.
    /// </summary>
    public static class SecurityHelper
    {
        private static IIdentity mRefreshedFor;

        public static bool IsAllowed(ISecurable securable, SecurableCommandID command)
        {
            // The authorisation manager keeps one user's commands for the whole process, and every
            // request signs in anew, so they are reloaded when the signed-in identity changes.
            IIdentity identity = Thread.CurrentPrincipal.Identity;
            if (!ReferenceEquals(identity, mRefreshedFor))
            {
                AuthorisationManager.Instance.Refresh();
                mRefreshedFor = identity;
            }
            return AuthorisationManager.Instance.IsAllowed(command, securable);
        }
    }
}
