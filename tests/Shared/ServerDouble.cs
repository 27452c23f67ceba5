using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Security.Licencing;
using OblaVo.Bacchus.Security.Common;

namespace Bacchus.Tests
{
	/// <summary>
	/// Test double of the application server (a host program not in the repo), served by .NET Remoting
	/// at tcp://ServiceEndpoint/ApplicationServerProxy on 127.0.0.1 (each test project's App.config names its port).
	/// It hands out the App.config connection (SQL Server on localhost) of type DbType with authentication Mode,
	/// knows one user (UserName), the sessions of ActiveUsers, the licence expiry date, the risk API settings
	/// and the customised labels the tests set (GetLabelNoSession gives "connection|path|culture", so a
	/// test sees what was asked for); the rest of the server is not used by the tests.
	/// </summary>
	public class ServerDouble : MarshalByRefObject, IApplicationServer, ICustomizationServer
	{
		public const string UserName = "jsmith";
		public static string DbType = "SQLServer";
		public static AuthenticationMode Mode = AuthenticationMode.LorbeLiaUserAndPassword;
		public static DateTime LicenceExpiry = DateTime.Now.AddYears(1);
		public static readonly List<string> ActiveUsers = new List<string>();
		public static string RiskApiUrl, RiskApiKey, RiskSiteUrl;
		public static readonly Dictionary<string, Hashtable> Labels = new Dictionary<string, Hashtable>();
		private static readonly object sync = new object();
		private static bool started;

		public static void Start()
		{
			lock (sync)
			{
				if (started) return;
				int port = int.Parse(ConfigurationManager.AppSettings["ServiceEndpoint"].Split(':')[1]);
				ChannelServices.RegisterChannel(new TcpChannel(new Hashtable { ["port"] = port, ["bindTo"] = "127.0.0.1" }, null, null), false);
				RemotingServices.Marshal(new ServerDouble(), "ApplicationServerProxy");
				started = true;
			}
		}

		public override object InitializeLifetimeService() => null;

		public ServicedConnectionInfo GetConnection(string displayInfo)
			=> new ServicedConnectionInfo(ConfigurationManager.ConnectionStrings["Bacchus"].ConnectionString, DbType, "SqlServer", displayInfo, Mode);
		public string GetEncryptionPassphrase() => "test passphrase";
		public AuthenticationInfo Login(string windowsIdentityName, string userName, string passwordHash, string dbName, ServiceCallerArgs args)
		{
			bool ok = userName == UserName;
			return new AuthenticationInfo { UserID = ok ? 7 : -1, SessionID = ok ? Guid.NewGuid().ToString() : "", FailuresRemaining = ok ? 5 : 4 };
		}
		public bool HasActiveSession(string userName, bool isADAlias, string connectionID, ClientType clientType) => ActiveUsers.Contains(userName + "@" + connectionID);
		public ArrayList GetLoginAvailabiltyInfo(out DateTime expiryDate)
		{
			expiryDate = LicenceExpiry;
			return new ArrayList { GetConnection("Bacchus") };
		}
		public void GetAuditLogSettings(string connectionID, out bool isInstalled, out string connectionString, out string dbType)
		{
			isInstalled = false; connectionString = dbType = null;
		}
		public void KeepSessionAlive(string sessionID, ClientType clientType) { }
		public string Version => "double";

		public void DropSession(string sessionID, DropSessionReason reason, ServiceCallerArgs args) => throw new NotImplementedException();
		public SessionInfo GetSessionInfo(string sessionID) => throw new NotImplementedException();
		public bool HasActiveSession(string userName, string connectionID, ClientType clientType) => throw new NotImplementedException();
		public bool HasActiveSession(int userID, string connectionID, ClientType clientType) => throw new NotImplementedException();
		public string[] LoggedInSessions => throw new NotImplementedException();
		public ISecurityServer GetSecurityServer() => throw new NotImplementedException();
		public ICustomizationServer GetCustomizationServer() => this;
		public Hashtable GetCustomisations(string sessionID, string culture) => Labels[culture];
		public string GetLabelNoSession(string connectionID, string path, string culture, bool isMetadataPath) => connectionID + "|" + path + "|" + culture;
		public string GetLabel(string sessionID, string path, string culture, bool isMetadataPath) => throw new NotImplementedException();
		public string GetDisplayPath(string sessionID, string path, string culture) => throw new NotImplementedException();
		public void ClearCache(string connectionString, string culture) => throw new NotImplementedException();
		public Hashtable GetCustomisationsNoSession(string connectionID, string culture) => throw new NotImplementedException();
		public IMetadataServer GetMetadataServer() => throw new NotImplementedException();
		public IGeneralCacheServer GetGeneralCacheServer() => throw new NotImplementedException();
		public IActiveDirectoryUserInfo GetActiveDirectoryUserInfo(string accountName) => throw new NotImplementedException();
		public AuthenticationInfo LoginViaSso(string identityToken, string accessToken, string dbName, ServiceCallerArgs args) => throw new NotImplementedException();
		public AuthenticationInfo Login(Guid userIdentityToken, string dbName, ServiceCallerArgs args) => throw new NotImplementedException();
		public SignatureAuthenticationInfo AuthenticateSignature(string connectionID, string username, string password, ServiceCallerArgs args, bool encrypted, bool useLorbeLiaAuthentication) => throw new NotImplementedException();
		public bool AddSignatureToken(string dbName, string guid, string upn) => throw new NotImplementedException();
		public void UpdateSettings(string connectionID, IServerSettings updatedSettings) => throw new NotImplementedException();
		public ListDictionary GetSignaturePoints(string connectionID) => throw new NotImplementedException();
		public void UpdateSignaturePoint(string connectionID, SignaturePointInfo info) => throw new NotImplementedException();
		public void GetFDALicenceFeatures(out bool signature, out bool userLockOut, out bool sessionTimeOut) => throw new NotImplementedException();
		public void UpdateIncidentReactionTime(string connectionID, int reactionTime, int reactionTimeUnit) => throw new NotImplementedException();
		public void GetIncidentReactionTime(string connectionID, out int reactionTime, out int reactionTimeUnit) => throw new NotImplementedException();
		public LicenceDetails GetCurrentLicenceDetails() => throw new NotImplementedException();
		public List<DbLicenceAllocation> GetDatabaseLicenceAllocations() => throw new NotImplementedException();
		public bool IsFeatureEnabled(BooleanKeyType featureType) => throw new NotImplementedException();
		public bool OccurrenceRoutingEnabled(string connectionID) => throw new NotImplementedException();
		public void UpdateOccurrenceRoutingEnabled(string connectionID, bool isOccurrenceRoutingEnabled) => throw new NotImplementedException();
		public int GetCatchAllUserID(string connectionID) => throw new NotImplementedException();
		public OccurrenceDynamicFieldInfo[] GetDynamicFields(string connectionID) => throw new NotImplementedException();
		public string[] GetConfidentialFields(string connectionID) => throw new NotImplementedException();
		public string GetRiskApiUrl() => RiskApiUrl;
		public string GetRiskApiKey() => RiskApiKey;
		public string GetPerformanceMonitorUrl() => throw new NotImplementedException();
		public string GetRiskSiteUrl() => RiskSiteUrl;
		public bool SetPerformanceMonitorUrl(string url) => throw new NotImplementedException();
		public bool SetRiskSiteUrl(string url) => throw new NotImplementedException();
		public bool SetRiskApiUrl(string url) => throw new NotImplementedException();
		public bool SetRiskApiKey(string key) => throw new NotImplementedException();
		public bool GetDisabledAcademySyncAuditLogFlag() => throw new NotImplementedException();
		public bool GetTicketLoginActive() => throw new NotImplementedException();
		public string GetTicketLoginPassword() => throw new NotImplementedException();
		public string GetSessionIDForUserIDAndConnectionID(int userID, string connectionID, bool includeAPISessions) => throw new NotImplementedException();
		public AdminDetails GetAdminDetails(string connectionID) => throw new NotImplementedException();
		public Dictionary<string, AdminDetails> GetAdminDetailList() => throw new NotImplementedException();
	}

	/// <summary>
	/// The server's exception log as App.config names it: keeps what the business objects publish.
	/// </summary>
	public class ServerLog : Microsoft.ApplicationBlocks.ExceptionManagement.IExceptionPublisher
	{
		public static readonly List<Exception> Published = new List<Exception>();

		public void Publish(Exception exception, NameValueCollection additionalInfo, NameValueCollection configSettings)
		{
			lock (Published) Published.Add(exception);
		}
	}
}
