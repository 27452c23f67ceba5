/*
 * Ends a server session by sending a CSLA command object through Session2.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
	public class ServerSession : CommandBase
	{
        #region Constructor

        private string mSessionID;

	    private ServerSession(string sessionID)
			: base()
		{
			mSessionID = sessionID;
		}
        #endregion

        #region CSLA

        public static void LogOut(string sessionID)
        {
            // Saving the command reaches DataPortal_Update, which performs the drop.
            Session2.Instance().SaveObject(new ServerSession(sessionID));
		}

        protected override void DataPortal_Update()
        {
            // Asks the application server to drop the given session, recording
            // DropSessionReason.Exception as the reason and passing the current caller's identity
            // arguments.
            ApplicationServerClientProxy.DefaultInstance().DropSession(mSessionID, DropSessionReason.Exception, IdentityUtils.GetServiceCallerArgs());
        }
        #endregion
    }
}
