using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Configuration;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting;

namespace OblaVo.Bacchus.ServiceClient
{
	/// <summary>
	/// Provides access to the remote ApplicationServer.
	/// </summary>
	public class ApplicationServerClientProxy : IDisposable
	{
		/// <summary>
		/// Guards creation and disposal of the shared default instance.
		/// </summary>
		private static Object mStaticLock = new Object();
		/// <summary>
		/// volatile so the unlocked first check in DefaultInstance sees a fully constructed object
		/// published by another thread.
		/// </summary>
		private static volatile ApplicationServerClientProxy mDefaultInstance=null;
		private IApplicationServer mApplicationServer = null;
		private	bool mDisposed = false;

		/// <summary>
		/// Returns an (immutable) singleton default instance of this class.
		/// </summary>
		public static ApplicationServerClientProxy DefaultInstance()
		{
			// Double-checked locking: the outer check skips the lock once created, the inner one
			// stops two threads that both saw null from each building a proxy.
			if (mDefaultInstance == null)
			{
				lock (mStaticLock)
				{
					if (mDefaultInstance == null)
					{
						mDefaultInstance = new ApplicationServerClientProxy();
					}
				}
			}

			return mDefaultInstance;
		}

		/// <summary>
		/// Disposes of the singleton default instance.
		/// </summary>
		public static void DisposeDefaultInstance()
		{
			// Takes the same lock as DefaultInstance so a dispose cannot interleave with creation.
			lock (mStaticLock)
			{
				if (mDefaultInstance != null)
				{
					mDefaultInstance.Dispose();
					mDefaultInstance = null;
				}
			}
		}

		/// <summary>
		/// The private constructor. This ensures only the singleton default instance
		/// can be constructed.
		/// </summary>
		private ApplicationServerClientProxy()
		{
			#region Determine location of configuration file

			// CodeBase (this assembly's own folder, even when shadow-copied) is a URI: LocalPath makes it a path.
			string binBaseDir = Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);

			#endregion

			#region Initialises the appropriate ApplicationServer type
			
			// Defaults to the remote server when UseService is absent or not a valid Boolean.
			bool useService = true;
			try
			{
				     string useServiceString = ConfigurationManager.AppSettings["UseService"];
				     if(useServiceString!=null)
				     {
				          // Boolean.Parse accepts only "true"/"false" (any case, trimmed);
				          // anything else throws FormatException and keeps the default.
				          useService = Boolean.Parse(useServiceString);
				     }
			}
			catch(FormatException)
			{
				//don't worry if we get an exception - it just means its an old settings file
			}

			if (useService)
			{
				string serviceEndpoint = ConfigurationManager.AppSettings["ServiceEndpoint"];
				if (serviceEndpoint == null)
				{
					serviceEndpoint = string.Empty;
				}
				string serviceRef = "tcp://" + serviceEndpoint + "/ApplicationServerProxy"; 
				// Activator.GetObject only builds a transparent proxy; no network call happens
				// here, so an unreachable server surfaces on the first method call, not in this
				// constructor.
				mApplicationServer = (IApplicationServer)Activator.GetObject(typeof (IApplicationServer), serviceRef);
				if(mApplicationServer == null)
				{
					throw new WebException("Could not connect to server: "+ serviceRef);
				}
			}
			else
			{
				try
				{
					// BacchusServer.dll must sit beside this assembly.
					binBaseDir = binBaseDir.Replace(@"file:\", "");
					var serverPath = Path.Combine(binBaseDir, "BacchusServer.dll");
					Assembly bacchusServerAssembly = Assembly.LoadFrom(serverPath);
					object obj = bacchusServerAssembly.CreateInstance("OblaVo.Bacchus.Server.ApplicationServerProxy");
					// If the type is not found CreateInstance returns null and mApplicationServer
					// stays null, so later proxy calls throw NullReferenceException.
					if (obj != null)
					{
						mApplicationServer = (IApplicationServer)obj;
					}
				}
				catch (Exception e)
				{
					throw new ApplicationException("The Type OblaVo.Bacchus.Server.SecurityServer could not be loaded from BacchusServer.dll by OblaVo.Bacchus.ServiceClient. Check the UseService flag is set to true.", e);
				}
			}
						
			#endregion


		}
		/// <summary>
		/// The Dispose method here runs the risk of deleting the only instance of the singleton if called explicitly
		/// by the client (instead of finalization), so this risk is mitigated by having a special method to dispose 
		/// of the singleton.
		///
		/// Avoid calling Dispose on this class!
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the explicit path clears the static instance and server reference; the finalizer
		/// path touches neither.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.mDisposed)
			{
				if(disposing)
				{
					// Clears the static field regardless of whether this object is the singleton,
					// so the next DefaultInstance call builds a new proxy.
					if(mDefaultInstance != null)
					{
						// severe the link between the singleton and the dispose method
						mDefaultInstance = null;
					}
					mApplicationServer = null;
				}
			}
			// Set outside the first check, so repeated calls are no-ops.
			mDisposed = true;
		}

		/// <summary>
		/// Runs only if Dispose was never called, since Dispose suppresses finalization.
		/// </summary>
		~ApplicationServerClientProxy()
		{
			this.Dispose(false);
		}

		#region IApplicationServer Proxy methods

		/// <summary>
		/// Drops an existing session.
		/// </summary>
		/// <param name="sessionID">A String which holds the session ID</param>
		/// <param name="reason">The reasoncode as previously obtained by a previous login.</param>
		/// <param name="args">The callerargs</param>
		public void DropSession(string sessionID, DropSessionReason reason, ServiceCallerArgs args)
		{
			// All members below delegate straight to mApplicationServer and inherit its behaviour
			// and exceptions, remote or in-process.
			mApplicationServer.DropSession(sessionID, reason, args);
		}

		/// <summary>
		/// Returns the session info of the user. Does not keep session active. 
		/// </summary>
		/// <param name="sessionID">A String which holds the session ID</param>
		/// <returns>The SessionInfo object</returns>
		public SessionInfo GetSessionInfo(string sessionID)
		{
			return mApplicationServer.GetSessionInfo(sessionID);
		}

		/// <summary>
		/// Indicates to the server that the specified session is still active.
		/// </summary>
		/// <param name="sessionID">A String which holds the session ID</param>
		/// <param name="clientType">An enum which allows the server to identify the type of application accessing.</param>
		public void KeepSessionAlive(string sessionID, ClientType clientType)
		{
			mApplicationServer.KeepSessionAlive(sessionID, clientType);
		}

		/// <summary>
		/// Overloads identify the user by name, by name flagged as an AD alias, or by numeric user
		/// ID.
		/// </summary>
		public bool HasActiveSession(string userName, string connectionID, ClientType clientType)
		{
			return mApplicationServer.HasActiveSession(userName, connectionID, clientType);
		}

		public bool HasActiveSession(string userName, bool isADAlias, string connectionID, ClientType clientType)
		{
			return mApplicationServer.HasActiveSession(userName, isADAlias, connectionID, clientType);
		}

		public bool HasActiveSession(int userID, string connectionID, ClientType clientType)
		{
			return mApplicationServer.HasActiveSession(userID, connectionID, clientType);
		}

        /// <summary>
        /// Gets the login availability info.
        /// </summary>
        /// <param name="expiryDate">out param of the expiry date</param>
	    public System.Collections.ArrayList GetLoginAvailabiltyInfo(out DateTime expiryDate)
        {
            return mApplicationServer.GetLoginAvailabiltyInfo(out expiryDate);
        }

	    public string[] LoggedInSessions
		{
			get
			{
				return mApplicationServer.LoggedInSessions;
			}
		}

		/// <summary>
		/// Gets the securityserver for the application server (the securityservice).
		/// </summary>
		/// <returns>An ISecurityServer.</returns>
		public ISecurityServer GetSecurityServer()
		{
			return mApplicationServer.GetSecurityServer();
		}

		/// <summary>
		/// Gets the customization server for the application server (the customization service). 
		/// </summary>
		/// <returns>An ICustomizationServer.</returns>
		public ICustomizationServer GetCustomizationServer()
		{
			return mApplicationServer.GetCustomizationServer();
		}

		/// <summary>
		/// Gets the metadata server.
		/// </summary>
		public IMetadataServer GetMetadataServer()
		{
			return mApplicationServer.GetMetadataServer();
		}

        /// <summary>
        /// Gets the general cache server.
        /// </summary>
        public IGeneralCacheServer GetGeneralCacheServer()
        {
            return mApplicationServer.GetGeneralCacheServer();
        }

		/// <summary>
		/// Gets the active directory user info of a user. 
		/// </summary>
		/// <param name="accountName">Account name can be either the windows account name of the user or their alias.</param>
		public IActiveDirectoryUserInfo GetActiveDirectoryUserInfo(string accountName)
		{
			return mApplicationServer.GetActiveDirectoryUserInfo(accountName);
		}

		public ServicedConnectionInfo GetConnection(string displayInfo)
		{
			return mApplicationServer.GetConnection(displayInfo);
		}

        /// <summary>
        /// Gets the version of the application server.
        /// </summary>
        /// <returns>The current Bacchus Version</returns>
        public string Version
        {
            get { return mApplicationServer.Version; }
        }

        /// <summary>
        /// Logs in with a user name and password.
        /// </summary>
        /// <param name="windowsIdentityName">The (domain-qualified) windows user account name to login.</param>
        /// <param name="userName">The (domain-qualified) account name to login.</param>
        /// <param name="passwordHash">The SHA256 input string hash received from the client</param>
        /// <param name="dbName">The name of the database that the connection will be made to</param>
        /// <param name="args">The CallerArgs</param>
        /// <remarks>Either the windowsIdentityName or the userName must be non-null. If both are non-null the userName will be used.</remarks>
        public AuthenticationInfo Login(string windowsIdentityName, string userName, string passwordHash, string dbName, ServiceCallerArgs args)
        {
            return mApplicationServer.Login(windowsIdentityName, userName, passwordHash, dbName, args);
        }

        public AuthenticationInfo LoginViaSso(string identityToken, string accessToken, string dbName, ServiceCallerArgs args)
        {
            return mApplicationServer.LoginViaSso(identityToken, accessToken, dbName, args);
        }

        /// <summary>
        /// Logs in with an unverified active directory user.
        /// </summary>
        /// <param name="windowsIdentityName">The (domain-qualified) windows user account name to login.</param>
        /// <param name="dbName">The name of the database that the connection will be made to</param>
        /// <param name="args">The CallerArgs</param>
        /// <returns>An AuthenticationInfo object containing login information</returns>
        /// <remarks>The windowsIdentityName must be supplied.</remarks>
        public AuthenticationInfo LoginAD(string windowsIdentityName, string dbName, ServiceCallerArgs args)
        {
            // Passes null user name and password so the server treats the Windows identity as the
            // login.
            return mApplicationServer.Login(windowsIdentityName, null, null, dbName, args);
        }

        /// <summary>
        /// Logs in with a verified active directory user and password.
        /// </summary>
        /// <param name="windowsIdentityName">The (domain-qualified) windows user account name to login.</param>
        /// <param name="password">The user's password as supplied by the client (it will be salt-hashed before being passed ot this method).</param>
        /// <param name="dbName">The name of the database that the connection will be made to</param>
        /// <param name="args">The CallerArgs</param>
        /// <returns>An AuthenticationInfo object containing login information</returns>
        /// <remarks>The windowsIdentityName must be supplied.</remarks>
        public AuthenticationInfo LoginLDAD(string windowsIdentityName, string password, string dbName, ServiceCallerArgs args)
        {
            // Same call as LoginAD but with the password, which the server uses to verify the
            // Windows account.
            return mApplicationServer.Login(windowsIdentityName, null, password, dbName, args);
        }

        /// <summary>
        /// Logs in a user using their token.
        /// </summary>
        /// <param name="userIdentityToken">A string which holds the user identity token</param>
        /// <param name="dbName">The name of the database that the connection will be made to</param>
        /// <param name="args">The CallerArgs</param>
        /// <returns>An AuthenticationInfo object containing login information</returns>
        public AuthenticationInfo Login(Guid userIdentityToken, string dbName, ServiceCallerArgs args)
        {
            return mApplicationServer.Login(userIdentityToken, dbName, args);
        }

        /// <summary>
        /// Authenticates that a signature may be made by a user
        /// </summary>
        /// <param name="connectionID">The connection ID</param>
        /// <param name="username">The user name</param>
        /// <param name="password">The user password</param>
        /// <param name="args">Caller args specifying client type and IP address</param>
        /// <param name="encrypted">Indicates whether passed password is encrypted already</param>
        /// <param name="useLorbeLiaAuthentication">Indicates whether LorbeLia authentication method should be use</param>
        public SignatureAuthenticationInfo AuthenticateSignature(string connectionID, string username, string password, ServiceCallerArgs args, bool encrypted = true, bool useLorbeLiaAuthentication = false)
        {
            // Defaults assume an already-encrypted password and the standard authentication
            // method.
            return mApplicationServer.AuthenticateSignature(connectionID, username, password, args, encrypted, useLorbeLiaAuthentication);
        }

        /// <summary>
        /// Adds a signature token to the db for using for full approval logins where the identity is known
        /// </summary>
        /// <param name="dbName">The db name of the connection</param>
        /// <param name="guid">Guid to add</param>
        /// <param name="upn">User's user principal name</param>
        /// <returns>True if success, false if failed</returns>
        public bool AddSignatureToken(string dbName, string guid, string upn)
        {
            return mApplicationServer.AddSignatureToken(dbName, guid, upn);
        }

        /// <summary>
        /// Updates multiple server settings.
        /// </summary>
        /// <param name="connectionID">The ID of the connection</param>
        /// <param name="updatedSettings">The server settings which are to be updated</param>
        /// <remarks>Not all server settings are in Bacchus.BusinessObjects.Security.ServerSettings yet.</remarks>
        public void UpdateSettings(string connectionID, IServerSettings updatedSettings)
        {
            mApplicationServer.UpdateSettings(connectionID, updatedSettings);
        }

        /// <summary>
        /// Gets the e-signature points of a particular db.
        /// </summary>
        /// <param name="connectionID">The connection ID</param>
        /// <returns>A list dictionary containing the signature point description as the key and boolean as the value.</returns>
        public System.Collections.Specialized.ListDictionary GetSignaturePoints(string connectionID)
        {
            return mApplicationServer.GetSignaturePoints(connectionID);
        }

        /// <summary>
        /// Updates an e-signature point of a particular db, 
        /// and/or updates whether users are allowed to edit the signature point message
        /// depending on what is in SignaturePointInfo
        /// </summary>
        /// <param name="connectionID">The connection ID</param>
        /// <param name="info">The required SignaturePointInfo with updated info </param>
        /// <remarks>
        /// If SignaturePointInfo.SignaturePointID is not specified then a new signaturepoint will be created.
        /// If SignaturePointInfo.AllowEditSignatureText is specified it will be updated also.
        /// If SignaturePointInfo.SigType is specified it will be updated also.
        /// </remarks>
        public void UpdateSignaturePoint(string connectionID, SignaturePointInfo info)
        {
            mApplicationServer.UpdateSignaturePoint(connectionID, info);
        }

        /// <summary>
        /// Gets the AuditLog settings for a db.
        /// (1) Whether the audit log is installed,
        /// (2) the connection string to the audit log db
        /// (3) the type of database (SQL Server or Oracle)
        /// </summary>
        /// <param name="connectionID">The connection ID</param>
        /// <param name="isInstalled">Returns whether the Audit Log is installed</param>
        /// <param name="connectionString">Returns the ADO.NET connection string to the DB</param>
        /// <param name="dbType">Returns the type of the database (SQLServer or Oracle)</param>
        public void GetAuditLogSettings(string connectionID, out bool isInstalled, out string connectionString, out string dbType)
        {
            mApplicationServer.GetAuditLogSettings(connectionID, out isInstalled, out connectionString, out dbType);
        }

        public void GetFDALicenceFeatures(out bool isSignatureFeatureInstalled, out bool isUserLockOutFeatureInstalled, out bool isSessionTimeOutFeatureInstalled)
        {
            mApplicationServer.GetFDALicenceFeatures(out isSignatureFeatureInstalled, out isUserLockOutFeatureInstalled, out isSessionTimeOutFeatureInstalled);
        }

        /// <summary>
        /// Udates the reaction time for all incident notifications.
        /// </summary>
        public void UpdateIncidentReactionTime(string connectionID, int reactionTime, int reactionTimeUnit)
        {
            mApplicationServer.UpdateIncidentReactionTime(connectionID, reactionTime, reactionTimeUnit);
        }

        /// <summary>
        /// Gets the reaction time setting for incident notifications
        /// </summary>
        public void GetIncidentReactionTime(string connectionID, out int reactionTime, out int reactionTimeUnit)
        {
            mApplicationServer.GetIncidentReactionTime(connectionID, out reactionTime, out reactionTimeUnit);
        }

        /// <summary>
        /// Gets the details of the current licence.
        /// </summary>
        public OblaVo.Bacchus.BusinessObjects.Security.Licencing.LicenceDetails GetCurrentLicenceDetails()
        {
            return mApplicationServer.GetCurrentLicenceDetails();
        }

        /// <summary>
        /// Gets a list of current db allocations
        /// </summary>
        public List<OblaVo.Bacchus.BusinessObjects.Security.Licencing.DbLicenceAllocation> GetDatabaseLicenceAllocations()
        {
            return mApplicationServer.GetDatabaseLicenceAllocations();
        }

        public bool IsFeatureEnabled(BooleanKeyType featureType)
        {
            return mApplicationServer.IsFeatureEnabled(featureType);
        }

        /// <summary>
        /// Checks if occurrence routing is enabled
        /// </summary>
        /// <param name="connectionID">The connection ID</param>
        /// <returns>Whether occurrence routing is enabled</returns>
        public bool OccurrenceRoutingEnabled(string connectionID)
        {
            return mApplicationServer.OccurrenceRoutingEnabled(connectionID);
        }

        /// <summary>
        /// Enables occurrence routing
        /// </summary>
        /// <param name="connectionID">The connection ID</param>
        /// <param name="isOccurrenceRoutingEnabled">Whether to enable occurrence routing</param>
        public void UpdateOccurrenceRoutingEnabled(string connectionID, bool isOccurrenceRoutingEnabled)
        {
            mApplicationServer.UpdateOccurrenceRoutingEnabled(connectionID, isOccurrenceRoutingEnabled);
        }

        /// <summary>
        /// Gets the user ID of the Catch All user
        /// </summary>
        /// <param name="connectionID">The connection ID</param>
        /// <returns>The CatchAll User ID</returns>
        public int GetOccurrenceCatchAllUserID(string connectionID)
        {
            // Forwards to GetCatchAllUserID; the name differs only on this side.
            return mApplicationServer.GetCatchAllUserID(connectionID);
        }

        public OccurrenceDynamicFieldInfo[] GetDynamicFields(string connectionID)
        {
            return mApplicationServer.GetDynamicFields(connectionID);
        }

        public string[] GetConfidentialFields(string connectionID)
        {
            return mApplicationServer.GetConfidentialFields(connectionID);
        }

        public string GetRiskApiUrl()
        {
            return mApplicationServer.GetRiskApiUrl();
        }

        public string GetRiskApiKey()
        {
            return mApplicationServer.GetRiskApiKey();
        }

        public string GetPerformanceMonitorUrl()
        {
            return mApplicationServer.GetPerformanceMonitorUrl();
        }

        public string GetRiskSiteUrl()
        {
            return mApplicationServer.GetRiskSiteUrl();
        }

        public bool SetPerformanceMonitorUrl(string performanceMonitorUrl)
        {
            return mApplicationServer.SetPerformanceMonitorUrl(performanceMonitorUrl);
        }

        public bool SetRiskSiteUrl(string riskSiteUrl)
        {
            return mApplicationServer.SetRiskSiteUrl(riskSiteUrl);
        }

        public bool SetRiskApiUrl(string riskApiUrl)
        {
            return mApplicationServer.SetRiskApiUrl(riskApiUrl);
        }

        public bool SetRiskApiKey(string riskApiKey)
        {
            return mApplicationServer.SetRiskApiKey(riskApiKey);
        }

        public bool GetDisabledAcademySyncAuditLogFlag()
        {
            return mApplicationServer.GetDisabledAcademySyncAuditLogFlag();
        }

        public string GetEncryptionPassphrase()
        {
            return mApplicationServer.GetEncryptionPassphrase();
        }

        public bool GetTicketLoginActive()
        {
            return mApplicationServer.GetTicketLoginActive();
        }

        public string GetTicketLoginPassword()
        {
            return mApplicationServer.GetTicketLoginPassword();
        }

        /// <summary>
        /// API sessions are excluded unless includeAPISessions is true.
        /// </summary>
        public string GetSessionIDForUserIDAndConnectionID(int userID, string connectionID, bool includeAPISessions = false)
        { 
            return mApplicationServer.GetSessionIDForUserIDAndConnectionID(userID, connectionID, includeAPISessions);
        }

        public AdminDetails GetAdminDetails(string connectionID)
        {
            return mApplicationServer.GetAdminDetails(connectionID);
        }

        public Dictionary<string, AdminDetails> GetAdminDetailList()
        {
            return mApplicationServer.GetAdminDetailList();
        }

        #endregion
    }
}
