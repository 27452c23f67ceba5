/*
 * Copies the details of one server-side session out of a SessionInfo into read-only fields, once,
 * at construction, so the values do not follow later server changes. ToString turns them into
 * multi-line text, which FriendlyName also returns. The only write path is LogOut: it clears an
 * active flag and then saves, and the update step drops the session on the application server only
 * when that flag is cleared.
 */
using System;
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	/// Read only wrapper class for the SessionInfo class, provides more descriptive string representation,
	/// and also allows logout of sessions from the system.
	/// </summary>
	[Serializable]
	public class ActiveSession : BacchusBusinessBase
	{
		#region Properties

		string mSessionID;
		public string SessionID
		{
			get
			{
				return mSessionID;
			}
		}

		int mUserID;
		public int UserID
		{
			get
			{
				return mUserID;
			}
		}

		string mUserName;
		public string UserName
		{
			get
			{
				return mUserName;
			}
		}

		string mActiveDirectoryAlias;
		public string ActiveDirectoryAlias
		{
			get
			{
				return mActiveDirectoryAlias;
			}
		}

		string mDbName;
		public string DbName
		{
			get
			{
				return mDbName;
			}
		}

		string mServerName;
		public string ServerName
		{
			get
			{
				return mServerName;
			}
		}

		DateTime mLastActive;
		public DateTime LastActive
		{
			get
			{
				return mLastActive;
			}
		}

		DateTime mStartTime;
		public DateTime StartTime
		{
			get
			{
				return mStartTime;
			}
		}

		string mSessionTypeName;
		public string SessionTypeName
		{
			get
			{
				return mSessionTypeName;
			}
		}
		#endregion


		#region "Helper Methods"

		/// <summary>
		/// Each field gets its own line ending in a newline, so callers that show FriendlyName get
		/// multi-line text.
		/// </summary>
		public override string ToString()
		{
			var sb = new StringBuilder();

			sb.AppendFormat("User: '{0}' in '{1}' on '{2}'\n", mUserName, mDbName, mServerName);

			if (mActiveDirectoryAlias != "")
				sb.AppendFormat("AD Alias: {0}\n", mActiveDirectoryAlias);

			sb.AppendFormat("Started At: {0}\n", mStartTime);
			sb.AppendFormat("Last Active: {0}\n", mLastActive);

			return sb.ToString();
		}

		#endregion

		#region Constructors

		/// <summary>
		/// The session argument is read directly, so it must not be null; its session type is
		/// stored as a display name, not as the raw key.
		/// </summary>
		public ActiveSession( string sessionID, SessionInfo session )
		{
			mSessionID           = sessionID; 
			mUserID              = session.UserID;
			mUserName            = session.UserName;
			mActiveDirectoryAlias = session.ActiveDirectoryAlias;
			mServerName          = session.ServerName;
			mDbName              = session.DBName;
			mLastActive          = session.LastActive;
			mStartTime           = session.StartTime;
			mSessionTypeName     = CountableKey.GetDisplayName(session.SessionType);
		}
		#endregion

		#region Data Methods
		/// <summary>
		/// Starts true, so saving an instance that was never logged out leaves the server session
		/// alone.
		/// </summary>
		private bool mIsActive = true;
		public void LogOut()
		{
			mIsActive = false;
			Save();
		}

		/// <summary>
		/// The drop is sent with the reason LoggedOutByAdmin and the current caller's identity
		/// arguments.
		/// </summary>
		protected override void DataPortal_Update()
		{
			if(!mIsActive)
				ApplicationServerClientProxy.DefaultInstance().DropSession( mSessionID, DropSessionReason.LoggedOutByAdmin, IdentityUtils.GetServiceCallerArgs() );
		}
		#endregion

		#region CSLA Base Implementations
		/// <summary>
		/// There is no key to load a session by, so instances come only from the constructor, as
		/// ActiveSessionCollection builds them.
		/// </summary>
		protected override CSLA.CriteriaBase NewCriteria()
		{
			throw new NotSupportedException("Active sessions cannot be fetched by criteria.");
		}

		protected override void ReFetch()
		{
			throw new NotSupportedException("Active sessions cannot be refetched.");
		}

		public override string FriendlyName
		{
			get
			{
				return ToString();
			}
		}
		#endregion
		
	}
}
