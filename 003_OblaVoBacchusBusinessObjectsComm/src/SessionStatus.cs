using System;
using CSLA;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Command that asks the application server whether a user already has an active session of
	/// a client type on a connection; a Windows user is looked up by its AD alias.
	/// </summary>
	[Serializable()]
	public class SessionStatus : CommandBase
	{
		private readonly string mUserName;
		private readonly string mConnectionID;
		private readonly ClientType mClientType;
		private readonly AuthenticationMode mAuthenticationMode;
		private bool mIsLoggedIn;

		private SessionStatus(string userName, string connectionID, ClientType clientType, AuthenticationMode authenticationMode)
		{
			mUserName = userName;
			mConnectionID = connectionID;
			mClientType = clientType;
			mAuthenticationMode = authenticationMode;
		}

		public bool IsLoggedIn
		{
			get { return mIsLoggedIn; }
		}

		public static SessionStatus CurrentStatus(string userName, string connectionID, ClientType clientType, AuthenticationMode authenticationMode)
		{
			return (SessionStatus)Session2.Instance().SaveObject(new SessionStatus(userName, connectionID, clientType, authenticationMode));
		}

		protected override void DataPortal_Update()
		{
			bool isADAlias = mAuthenticationMode == AuthenticationMode.WindowsUser || mAuthenticationMode == AuthenticationMode.WindowsUserAndPassword;
			mIsLoggedIn = ApplicationServerClientProxy.DefaultInstance().HasActiveSession(mUserName, isADAlias, mConnectionID, mClientType);
		}
	}
}
