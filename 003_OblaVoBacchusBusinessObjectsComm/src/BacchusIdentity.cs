/*
 * Logs a user on to the application server and holds the resulting serializable identity: session,
 * licence, database version and user details. The static loaders build a Criteria for one of four
 * login routes (password, single sign-on, Windows/LDAP, identity token) and pass it to Session2's
 * LogOn, casting the result to this type. DataPortal_Fetch reads a Criteria, chooses the server
 * login call from its fields, and copies the returned data. If a session was issued, it reads the
 * user's details from the database; otherwise it may record a lockout. LogOut ends the server
 * session and clears the session ID, after which IsAuthenticated is false.
 */
using System;
using System.Data;
using System.Security.Principal;
using GotDotNet.ApplicationBlocks.Data;
using System.Data.Common;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Utilities;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class BacchusIdentity : BacchusReadOnlyBase, IBacchusIdentity, IIdentity, ISecurableIdentity
	{
		/// <summary>
		/// Stays -1 until a fetch copies the user ID from the login result; that ID is then the key
		/// for the identity lookup.
		/// </summary>
		private int mUserID = -1;
		private string mUserHash = string.Empty;
		private string mUsername = string.Empty;
		private string mUserFullName = string.Empty;
		/// <summary>
		/// Set from the criteria's connection ID during fetch and used as the first part of
		/// mUserHash.
		/// </summary>
		protected string mConnectionName = string.Empty;
		/// <summary>
		/// Empty means not logged on: IsAuthenticated and LogOut test it, and the fetch reads user
		/// details only when it is not blank.
		/// </summary>
		private string mSessionID = string.Empty;
		private int mDepartmentID = -1;
		private string mDepartmentPath = string.Empty;
		private string mActiveDirectoryAlias = string.Empty;
		/// <summary>
		/// Holds the raw licence value from the login result; LicenceType casts it on every read,
		/// and it is -1 before a fetch.
		/// </summary>
		private int mLicType = -1;
		private string mCulture = "en";
		/// <summary>
		/// Keeps int.MaxValue until a fetch copies FailuresRemaining from the login result.
		/// </summary>
		private int mFailuresRemaining = int.MaxValue;
        private ClientType mClientType = ClientType.Default;
		private CountableKeyType mAssignedLicenceType;
		private int mMajorDBVersion;
		private int mMinorDBVersion;
		private long mDBTimestamp;
		private AuthenticationMode mAuthenticationMode;
		/// <summary>
		/// Can differ from mAuthenticationMode: the password-login criteria force Database as the
		/// mode but keep the caller's mode here, and this value ends mUserHash.
		/// </summary>
		private AuthenticationMode mOriginalAuthenticationMode;
		private bool mADAuthenticationSuccessful;
		private bool mADUserExists;
		/// <summary>
		/// Set only when the fetch takes the single sign-on branch; it stays false on every other
		/// route.
		/// </summary>
		private bool _mUpnExists;

		#region NEW AUTH PROPERTIES
		public bool UpnExists
		{
			get { return _mUpnExists; }
		}
		/// <summary>
		/// This and ADAuthenticationSuccessful are filled only by the plain login branch of the
		/// fetch.
		/// </summary>
		public bool ADUserExists
		{
			get { return mADUserExists; }
		}

		public bool ADAuthenticationSuccessful
		{
			get { return mADAuthenticationSuccessful; }
		}
		#endregion

		#region Properties for Auth
		public CountableKeyType AssignedLicenceType
		{
			get { return mAssignedLicenceType; }
		}
		public AuthenticationMode AuthenticationMode
		{
			get { return mAuthenticationMode; }
		}
		public AuthenticationMode OriginalAuthenticationMode
		{
			get { return mOriginalAuthenticationMode; }
		}
		#endregion

		#region IBacchusIdentity Members

		public int MajorDBVersion
		{
			get { return mMajorDBVersion; }
		}

		public int MinorDBVersion
		{
			get { return mMinorDBVersion; }
		}
		public int UserID
		{
            get { return mUserID; }
		}
		public string UserHash
		{
            get { return mUserHash; }
		}
		public string ConnectionName
		{
            get { return mConnectionName; }
		}
		public string UserFullName
		{
            get { return mUserFullName; }
		}
		public string SessionID
		{
            get { return mSessionID; }
		}
		public int DepartmentID
		{
            get { return mDepartmentID; }
		}
		public string DepartmentPath
		{
            get { return mDepartmentPath; }
		}
		public string ActiveDirectoryAlias
		{
            get { return mActiveDirectoryAlias; }
		}
		public CountableKeyType LicenceType
		{
			// A plain cast with no range check, so the -1 default yields an enum value that has no
			// named member.
			get { return (CountableKeyType)mLicType; }
		}
		public string Culture
		{
            get { return mCulture; }
		}
		public int LoginFailuresRemaining
		{
            get { return mFailuresRemaining; }
		}

        public ClientType ClientType
        {
            get { return mClientType; }
        }

		public string DatabaseMigrationNumber
		{
			// Only the text form of the stored timestamp is exposed, e.g. a value of 0 gives "0".
			get { return mDBTimestamp.ToString(); }
		}
        public bool IsAuthenticated 
        { 
            // Because of Trim, a whitespace-only session ID counts as not authenticated, while
            // LogOut tests only Length.
            get { return mSessionID.Trim().Length > 0; } 
        }
		#endregion

		#region IIdentity Members

		public string Name
		{
			get { return mUsername; }
		}

		public string AuthenticationType
		{
            get { return "CSLA"; }
		}

		#endregion
		public string GetDepartmentPath()
		{
			return mDepartmentPath;
		}
		public int GetDepartmentID()
		{
			return mDepartmentID;
		}
		public int GetUserID()
		{
			return mUserID;
		}
		#region Load Identity
        internal static BacchusIdentity LoadIdentity(string username, string passwordHash, string connectionID, string currentUser, ClientType clientType,
			AuthenticationMode originalAuthMode)
        {
			// Uses the six-argument Criteria, which encrypts the password, records the current
			// Windows identity and sets the mode to Database.
			return Session2.Instance().LogOn(new Criteria(username, passwordHash, connectionID, currentUser, clientType, originalAuthMode)) as BacchusIdentity;
        }

		internal static BacchusIdentity LoadSSOIdentity(string connectionID, string currentUser, ClientType clientType, string identityToken, string accessToken, AuthenticationMode originalAuthMode)
        {
			// The Criteria mode is SingleSignOn and its Windows flag and Guid token are left at
			// their defaults, so the fetch reaches the single sign-on branch.
			return Session2.Instance().LogOn(new Criteria(connectionID, currentUser, clientType, identityToken, accessToken, AuthenticationMode.SingleSignOn)) as BacchusIdentity;
        }

        internal static BacchusIdentity LoadIdentity(string windowsIdentityName, string lorbeliaUsername, string password, string connectionID, string currentUser, ClientType clientType,
			AuthenticationMode mode)
        {
            // With ActiveDirectory as the mode, the Criteria sets its Windows flag and the fetch
            // calls LoginAD; any other mode goes to the password login.
            return Session2.Instance().LogOn(new Criteria(windowsIdentityName, lorbeliaUsername, password, connectionID, currentUser, clientType, mode)) as BacchusIdentity;
        }

        internal static BacchusIdentity LoadIdentity(Guid userIdentityToken, string connectionID, string currentUser, ClientType clientType,
			AuthenticationMode mode)
        {
			// A non-empty token selects the token login in the fetch; Guid.Empty instead falls
			// through to the mode checks.
			return Session2.Instance().LogOn(new Criteria(userIdentityToken, connectionID, currentUser, clientType, mode, AuthenticationMode.IdentityToken)) as BacchusIdentity;        }
		#endregion

		#region LogOut
        public void LogOut()
        {
            // The session ID is cleared after the server call, so a second LogOut makes no server
            // call.
            if (mSessionID.Length > 0)
            {
                ServerSession.LogOut(mSessionID);
                mSessionID = string.Empty;
            }
        }
		#endregion

		#region GetIdentity Criteria
		/// <summary>
		/// The public fields are read directly by DataPortal_Fetch; which of them are set decides
		/// the login route.
		/// </summary>
		[Serializable()]
		protected class Criteria : CriteriaBase
		{
			public string mUserName;
			public string mIdentityToken;
			public string mAccessToken;
			public string mPassword;
			public string mConnectionID;
			public bool mUseWindowsAuthentication;
			public string mWindowsIdentityName;
			public string mCurrentUser = string.Empty;
			public ClientType mClientType;
			public Guid mUserIdentityToken = Guid.Empty;
            public AuthenticationMode mAuthenticationMode;
            public AuthenticationMode mOriginalAuthenticationMode;
			
			public Criteria(string username, string password, string connectionID, string currentUser, ClientType clientType)
				: this(username, password, connectionID, currentUser, clientType, AuthenticationMode.Database)
			{

			}
			/// <summary>
			/// Sets only the connection, client, mode and tokens: mUserName stays null, so the
			/// identity's name stays null unless the database row supplies one.
			/// </summary>
			public Criteria(string connectionID, string currentUser, ClientType clientType, string identityToken, string accessToken, AuthenticationMode originalAuthMode)
				: base(typeof(BacchusIdentity))
			{
				mConnectionID = connectionID;
				mCurrentUser = currentUser;
				mClientType = clientType;
				mAuthenticationMode = originalAuthMode;
				mIdentityToken = identityToken;
				mAccessToken = accessToken;
			}

			public Criteria(string username, string password, string connectionID, string currentUser, ClientType clientType, AuthenticationMode originalAuthMode)
				: base(typeof(BacchusIdentity))
			{
				mUserName = username;
				// The password is stored only in encrypted form, using the shared signature
				// phrase.
				mPassword = Cryptography.Encrypt(password, SignatureData.Phrase);
				mAuthenticationMode = AuthenticationMode.Database;
				mOriginalAuthenticationMode = originalAuthMode;
				// The Windows name comes from the identity running when the criteria is built, not
				// from a caller argument.
				WindowsIdentity winident = WindowsIdentity.GetCurrent();
				WindowsPrincipal p = new WindowsPrincipal(winident);
				mWindowsIdentityName = p.Identity.Name;
				mConnectionID = connectionID;
				mCurrentUser = currentUser;
				mClientType = clientType;

			}

			public Criteria(string windowsIdentityName, string userName, string ldapPassword, string connectionID, string currentUser, ClientType clientType,
				AuthenticationMode mode)
				: base(typeof(BacchusIdentity))
			{
				// Only ActiveDirectory mode turns on Windows authentication, and that flag takes
				// precedence over every other field in the fetch.
				mUseWindowsAuthentication = mode == AuthenticationMode.ActiveDirectory;
				mWindowsIdentityName = windowsIdentityName;
				mUserName = userName;
				mConnectionID = connectionID;
				mCurrentUser = currentUser;
				mClientType = clientType;
				mPassword = Cryptography.Encrypt(ldapPassword, SignatureData.Phrase);
				mAuthenticationMode = mode;
				mOriginalAuthenticationMode = mode;
			}

			public Criteria(Guid userIdentityToken, string connectionID, string currentUser, ClientType clientType,
				AuthenticationMode originalAuthMode, AuthenticationMode mode)
				: base(typeof(BacchusIdentity))
			{
				mUseWindowsAuthentication = false;
				mConnectionID = connectionID;
				mCurrentUser = currentUser;
				mClientType = clientType;
				mAuthenticationMode = mode;
				mOriginalAuthenticationMode = originalAuthMode;
				mUserIdentityToken = userIdentityToken;
			}
		}
		#endregion

		/// <summary>
		/// Protected, so callers obtain instances through the static loaders.
		/// </summary>
		protected BacchusIdentity()
		{
		}

		#region Fetch
		/// <summary>
		/// Used to load the current Identity
		/// </summary>
		/// <param name="criteria"></param>
		protected override void DataPortal_Fetch(object criteria)
		{
			// An 'as' cast: a non-Criteria argument gives null, and the next line then throws
			// NullReferenceException.
			Criteria crit = criteria as Criteria;
			mClientType = crit.mClientType;
			AuthenticationInfo info;
			// The shared caller arguments are filled with this request's client type and both
			// modes before any login call.
			ServiceCallerArgs args = IdentityUtils.GetServiceCallerArgs();
			args.ClientType = mClientType;
			args.AuthenticationMode = crit.mAuthenticationMode;
			args.OriginalAuthenticationMode = crit.mOriginalAuthenticationMode;
			mAuthenticationMode = crit.mAuthenticationMode;
			mOriginalAuthenticationMode = crit.mOriginalAuthenticationMode;

			// This check heads the chain below, so when it applies no later branch runs.
			if (crit.mUseWindowsAuthentication)
			{
				// Only the Windows identity name and connection are sent; the encrypted password
				// in the criteria is not used on this branch.
				info = ApplicationServerClientProxy.DefaultInstance().LoginAD(crit.mWindowsIdentityName, crit.mConnectionID, args);
			}
			else if (crit.mUserIdentityToken != Guid.Empty)
			{
				info = ApplicationServerClientProxy.DefaultInstance().Login(crit.mUserIdentityToken, crit.mConnectionID, args);
			}
			else if (crit.mAuthenticationMode == AuthenticationMode.SingleSignOn)
			{
			    info = ApplicationServerClientProxy.DefaultInstance().LoginViaSso(crit.mIdentityToken, crit.mAccessToken,
			                                                                   crit.mConnectionID, args);
			    // UpnExists is taken from the server result only here.
			    _mUpnExists = info.UpnExists;
			}
			else
			{
				// Only the password route passes the current user through the caller arguments.
				args.IdentityUserName = crit.mCurrentUser;
				info = ApplicationServerClientProxy.DefaultInstance().Login(crit.mWindowsIdentityName, crit.mUserName,
																			crit.mPassword, crit.mConnectionID, args);

				mADAuthenticationSuccessful = info.ADAuthenticationSuccessful;
				mADUserExists = info.ADUserExists;
			}

			// Every branch ends here, so these fields are copied from whichever login call ran,
			// whether or not it succeeded.
			mSessionID = info.SessionID;
			mMajorDBVersion = info.MajorDBVersion;
			mMinorDBVersion = info.MinorDBVersion;
			mDBTimestamp = info.DBTimestamp;
			mLicType = info.LicenceType;
			mAssignedLicenceType = (CountableKeyType)mLicType;
			mUserID = info.UserID;
			mFailuresRemaining = info.FailuresRemaining;
			// Taken from the criteria for now, then replaced by the database value when the
			// identity row is found.
			mUsername = crit.mUserName;
			mConnectionName = crit.mConnectionID;

			// A blank session ID means the login failed, so no database read happens.
			if (mSessionID.Trim().Length > 0)
			{
				ServicedConnectionInfo conn =
					ServerConnectionRetriever.GetConnection(crit.mConnectionID);

				using (IDbConnection cn = ConnectionFactory.GetConnection(conn.ConnectionString, conn.DBType))
				{
					cn.Open();
					try
					{
						// The helper is created for the connection's provider, so the same stored
						// procedure call works across database types.
						AdoHelper dh = AdoHelper.CreateHelper(conn.Provider);

						// Looks up the user by the ID returned from the login result.
						using (SafeDataReader dr = new SafeDataReader(dh.ExecuteReader(cn, "SelectIdentityInfoByPK", new object[] { mUserID })))
						{
							try
							{
								// If no row comes back, the fields keep their login values and
								// mUserHash stays empty.
								if (dr.Read())
								{
									mUserID = dr.GetInt32("UserID");
									mUsername = dr.GetString("UserName");
									mUserFullName = dr.GetString("UserFullName");
									mDepartmentID = dr.GetInt32("DeptID");
									mDepartmentPath = dr.GetString("DeptPath");
									mActiveDirectoryAlias = dr.GetString("ActiveDirectoryAlias");
									// The hash joins connection, name, ID and original mode with
									// semicolons, e.g. "Main;user1;42;Database".
									mUserHash = mConnectionName + ";" + mUsername + ";" + mUserID + ";" + mOriginalAuthenticationMode;
								}
							}
							finally
							{
								dr.Close();
							}
						}
					}
					finally
					{
						cn.Close();
					}
				}
			}
			else
			{
				// The lockout is recorded only on the attempt that triggered it, using the user ID
				// and full name from the failed login result.
				if (info.LockedOutOnThisAttempt)
				{
					ProcessUnitOfWork(new BacchusBusinessBaseUnitOfWork(new OblaVo.Bacchus.BusinessObjects.Common.UserLockOut(mUserID, info.UserFullName)), crit.mConnectionID);
				}
			}
		}
		#endregion


	}
}
