/*
 * Removes the current user's entry from the security cache service when one is registered. Without
 * a service the command returns and does nothing.
 */
using System;
using Csla;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Core.Commands
{
    [Serializable]
    public sealed class XpoSecurityCacheRemoveUserCommand : CommandBase
    {
        #region Overrides

        protected override void DataPortal_Execute()
        {
            // Is a security cache server provided?
            if (XpoDataPortalCacheLocator.Service == null)
            {
                return;
            }

            // Remove the security definition for the current user 
            XpoDataPortalCacheLocator.Service.RemoveUserSecurity(GetConnectionInfo(IdentityUtils.GetCurrentUserConnectionID()), IdentityUtils.GetCurrentUserID());
        }

        #endregion

        #region Utility functions

        /// <summary>
        /// Resolves the connection ID to a ServicedConnectionInfo through the application server
        /// proxy, which the cache call needs alongside the user ID.
        /// </summary>
        private static ServicedConnectionInfo GetConnectionInfo(string connectionId)
        {
            return ApplicationServerClientProxy.DefaultInstance().GetConnection(connectionId);
        }

        #endregion
    }
}
