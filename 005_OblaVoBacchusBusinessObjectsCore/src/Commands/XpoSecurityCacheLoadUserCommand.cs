using System;
using Csla;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Core.Commands
{
    /// <summary>
    /// Retrieves the security details of the current user 
    /// </summary>
    [Serializable()]
    public sealed class XpoSecurityCacheLoadUserCommand : CommandBase
    {
        #region Overrides

        /// <summary>
        /// Asks the cache service to load the current user's security for the user's own
        /// connection. When no cache service is configured the command returns without doing
        /// anything.
        /// </summary>
        protected override void DataPortal_Execute()
        {
            // Is a security cache server provided?
            if (XpoDataPortalCacheLocator.Service == null)
            {
                return;
            }

            // Retrieve the security status of the current user 
            XpoDataPortalCacheLocator.Service.LoadUserSecurity(GetConnectionInfo(IdentityUtils.GetCurrentUserConnectionID()), IdentityUtils.GetCurrentUserID());
        }

        #endregion

        #region Utility functions

        private static ServicedConnectionInfo GetConnectionInfo(string connectionId)
        {
            return ApplicationServerClientProxy.DefaultInstance().GetConnection(connectionId);
        }

        #endregion
    }
}
