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

namespace IxteLin.Tests
{
	/// <summary>
	/// Test double of the application server (a host program not in the repo), served by .NET Remoting
	/// at tcp://ServiceEndpoint/ApplicationServerProxy on 127.0.0.1. It hands out the App.config
	/// connection (SQL Server on localhost) with the authentication mode the tests set.
	/// </summary>
	public class ServerDouble : MarshalByRefObject, IApplicationServer
	{
		public static AuthenticationMode Mode = AuthenticationMode.LorbeLiaUserAndPassword;
		private static bool started;

		public static void Start()
		{
			lock (typeof(ServerDouble))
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
			=> new ServicedConnectionInfo(ConfigurationManager.ConnectionStrings["Bacchus"].ConnectionString, "SQLServer", "SqlServer", displayInfo, Mode);
		public string GetEncryptionPassphrase() => "test passphrase";
		public ArrayList GetLoginAvailabiltyInfo(out DateTime expiryDate)
		{
			expiryDate = DateTime.Now.AddYears(1);
			return new ArrayList { GetConnection("Bacchus") };
		}
		public void GetAuditLogSettings(string connectionID, out bool isInstalled, out string connectionString, out string dbType)
		{
			isInstalled = false; connectionString = dbType = null;
		}
		public void KeepSessionAlive(string sessionID, ClientType clientType) { }
		public string Version => "double";

		public AuthenticationInfo Login(string windowsIdentityName, string userName, string passwordHash, string dbName, ServiceCallerArgs args) => throw new NotImplementedException();
		public bool HasActiveSession(string userName, bool isADAlias, string connectionID, ClientType clientType) => throw new NotImplementedException();
		public void DropSession(string sessionID, DropSessionReason reason, ServiceCallerArgs args) => throw new NotImplementedException();
		public SessionInfo GetSessionInfo(string sessionID) => throw new NotImplementedException();
		public bool HasActiveSession(string userName, string connectionID, ClientType clientType) => throw new NotImplementedException();
		public bool HasActiveSession(int userID, string connectionID, ClientType clientType) => throw new NotImplementedException();
		public string[] LoggedInSessions => throw new NotImplementedException();
		public ISecurityServer GetSecurityServer() => throw new NotImplementedException();
		public ICustomizationServer GetCustomizationServer() => throw new NotImplementedException();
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
		public string GetRiskApiUrl() => throw new NotImplementedException();
		public string GetRiskApiKey() => throw new NotImplementedException();
		public string GetPerformanceMonitorUrl() => throw new NotImplementedException();
		public string GetRiskSiteUrl() => throw new NotImplementedException();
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
}
