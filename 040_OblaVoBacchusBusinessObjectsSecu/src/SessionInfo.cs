/*
 * Records one user's logged-in session: identity, licence category, connection, start time, last
 * activity and a combined set of client-type flags. Client types are merged in with bitwise OR and
 * cleared with AND-NOT, and the session counts as empty once the combined value equals
 * ClientType.None. Ping refreshes the last-activity time, while server and database names stay
 * blank until UpdateConnectionDetails fills them.
 */
using System;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Security {
	[Serializable]
	public class SessionInfo {
		/// <summary>
		/// String fields start empty, so ServerName and DBName read as empty rather than null
		/// before UpdateConnectionDetails runs.
		/// </summary>
		private string mConnectionID = "";
		private string mServerName = "";
		private string mDBName = "";
		private string mActiveDirectoryAlias = "";
		private string mUserName = "";
		private string mUpn = "";

		private int mUserID;
		private CountableKeyType mSessionType;
		private DateTime mStartTime;
		private DateTime mLastActive;
        private ClientType mClientType;

        /// <summary>
        /// This shorter form starts with ClientType.None, so IsEmpty is true until AddClientType is
        /// called.
        /// </summary>
        public SessionInfo(int userID, string userName, CountableKeyType sessionType, string connectionID, string upn, string activeDirectoryAlias)
            : this(userID, userName, sessionType, connectionID, upn, activeDirectoryAlias, ClientType.None)
        {
			
		}
        public SessionInfo(int userID, string userName, CountableKeyType sessionType, string connectionID, string upn, string activeDirectoryAlias, OblaVo.Bacchus.Security.Common.ClientType type) {
			this.mUserID = userID;
			this.mUserName = userName;
			this.mSessionType = sessionType;
			this.mStartTime = DateTime.Now;
			this.mLastActive = DateTime.Now;
			this.mConnectionID = connectionID;
			this.mActiveDirectoryAlias = activeDirectoryAlias;
            this.mClientType = type;
			this.mUpn = upn;
		}

        public void AddClientType(OblaVo.Bacchus.Security.Common.ClientType clientType)
        {
            // OR keeps the existing flags, so adding a type that is already present changes
            // nothing.
            this.mClientType = this.ClientType | clientType;
        }


        public void RemoveClientType(OblaVo.Bacchus.Security.Common.ClientType clientType)
        {
            // AND with the complement clears only the given bits, so removing an absent type
            // leaves the value unchanged.
            this.mClientType = this.ClientType & ~clientType;
        }

        public bool IsEmpty
        {
            get
            {
                return this.ClientType == OblaVo.Bacchus.Security.Common.ClientType.None;
            }
        }
        public CountableKeyType SessionType {
			get {return this.mSessionType;}
		}
		public string UserName {
			get {return this.mUserName;}
		}
		public int UserID {
			get{return this.mUserID;}
		}
		public DateTime StartTime {
			get {return this.mStartTime;}
		}
		public DateTime LastActive {
			get {return this.mLastActive;}
		}

		public string ConnectionID {
			get {return this.mConnectionID;}
		}
		public string Upn {
			get {return this.mUpn;}
		}
		public string ServerName {
			get {return this.mServerName;}
		}
		public string DBName {
			get {return this.mDBName;}
		}
		/// <summary>
		///  The Session ID for this session info object
		/// </summary>
		public string SessionID {get;set;}
		public void UpdateConnectionDetails(string serverName, string dbName) {
			this.mServerName = serverName;
			this.mDBName = dbName;
		}

		public string ActiveDirectoryAlias
		{
			get { return this.mActiveDirectoryAlias; }
		}

        public ClientType ClientType
        {
            get
            {
                return this.mClientType;
            }
        }

		/// <summary>
		/// This uses the local clock, like the constructor, so LastActive stays comparable with
		/// StartTime.
		/// </summary>
		public void Ping(){
			this.mLastActive = DateTime.Now;
		}
	}
}
