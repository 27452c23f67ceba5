/*
 * Asks the application server to keep the current user's session alive, sending the session ID and
 * client type, and makes no call when no session ID is available.
 */
using OblaVo.Bacchus.ServiceClient;
using CSLA;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public static class SessionUtils
    {
        public static void KeepSessionAlive()
        {
            string sessionId = IdentityUtils.GetCurrentUserSessionID();
            if (string.IsNullOrEmpty(sessionId))
            {
                return;
            }

            ApplicationServerClientProxy.DefaultInstance().KeepSessionAlive(sessionId, IdentityUtils.GetCurrentUserClientType()); 
        }
    }
}
