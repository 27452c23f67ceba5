using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Security.Licencing;
using OblaVo.Bacchus.Security.Common;

namespace ZenteRio.Tests
{
	/// <summary>
	/// Test double of the application server and its security server, served by .NET Remoting at
	/// tcp://ServiceEndpoint/ApplicationServerProxy (the endpoint App.config names, on 127.0.0.1).
	/// </summary>
	public class ServerDouble : MarshalByRefObject, IApplicationServer, ISecurityServer
	{
		private static readonly object Lock = new object();
		private static bool started;

		public static void Start()
		{
			lock (Lock)
			{
				if (started) return;
				int port = int.Parse(ConfigurationManager.AppSettings["ServiceEndpoint"].Split(':')[1]);
				ChannelServices.RegisterChannel(new TcpChannel(new Hashtable { ["port"] = port, ["bindTo"] = "127.0.0.1" }, null, null), false);
				RemotingServices.Marshal(new ServerDouble(), "ApplicationServerProxy");
				started = true;
			}
		}

		public override object InitializeLifetimeService() => null;

		public static DynamicStateDefinition Def(int id, SecurableCommandID cmd, bool or, params DynamicStateDefinition.MatchCondition[] conditions)
			=> new DynamicStateDefinition { ID = id, AppliedToSecurableCommand = cmd, OrOperator = or, MatchConditions = conditions.ToList() };

		public static DynamicStateDefinition.MatchCondition Cond(string property, string value, string type, CompareMethod op = CompareMethod.Equals)
			=> new DynamicStateDefinition.MatchCondition { PropertyName = property, MatchValue = value, ValueType = type, Operator = op };

		// The rules the tests' server holds: role 1 is the reporter, role 2 objects of status 3.
		public Hashtable GetDynamicRoleDefinitions(string sessionID, SecurableObjectType objectType) => new Hashtable
		{
			[1] = Def(1, 0, false, new DynamicStateDefinition.MatchCondition { PropertyName = "ReportedByPersonID", MatchUserID = true }),
			[2] = Def(2, 0, false, Cond("StatusID", "3", "int")),
		};
		public List<int> DynamicRolesToEvaluate(string sessionID, SecurableObjectType objectType) => new List<int> { 1, 2 };
		public List<SecurableCommandID> GetUnconditionalInstanceSpecificPermissions(string sessionID, SecurableObjectType objectType, int userID, int instanceKey, List<int> dynamicRoleIDs)
			=> dynamicRoleIDs.Select(r => r == 1 ? SecurableCommandID.EditDocument : SecurableCommandID.DeleteDocument).ToList();
		public DynamicStateDefinition[] GetConditionalInstanceSpecificPermissions(string sessionID, SecurableObjectType objectType, int userID, int instanceKey, List<int> dynamicRoleIDs) => new[]
		{
			Def(10, SecurableCommandID.PrintDocument, false, Cond("StatusID", "3", "int", CompareMethod.NotEqual)),
			Def(11, SecurableCommandID.ViewIncident, false, Cond("ReportTypeID", "2", "int"), Cond("IsRejected", "true", "bool")),
			Def(12, SecurableCommandID.ViewDocumentSummary, true, Cond("ReportTypeID", "2", "int"), Cond("IsRejected", "true", "bool")),
		};
		public string[] GetStateDefForStaticPermission(string sessionID, SecurableCommandID command) => new[]
		{
			"<DynamicStateDefinition><ID>3</ID><MatchConditions><MatchCondition><PropertyName>DocumentTypeID</PropertyName><MatchValue>8</MatchValue></MatchCondition>" +
			"<MatchCondition><PropertyName>RaisedAgainstDepartmentID</PropertyName><MatchValue>12</MatchValue></MatchCondition></MatchConditions></DynamicStateDefinition>",
			null,
		};
		public SessionInfo GetSessionInfo(string sessionID)
			=> new SessionInfo(7, "user", sessionID == "secondary" ? CountableKeyType.Secondary : CountableKeyType.WorkGroupUsers, "conn", "", "");
		public ServicedConnectionInfo GetConnection(string displayInfo)
			=> new ServicedConnectionInfo("Data Source=127.0.0.1,1;Initial Catalog=Bacchus;User ID=sa;Password=x;Connect Timeout=2", "SQLServer", "System.Data.SqlClient", displayInfo, AuthenticationMode.None);
		public string GetUserDepartmentPath(string sessionID, int userID) => "Quality";
		public Hashtable GetDeputisedPermissions(string sessionID, int userID) => new Hashtable();
		public ISecurityServer GetSecurityServer() => this;
		public string Version => "double 1.0";

		public void DropSession(string sessionID, DropSessionReason reason, ServiceCallerArgs args) => throw new NotImplementedException();
		public void KeepSessionAlive(string sessionID, ClientType clientType) => throw new NotImplementedException();
		public bool HasActiveSession(string userName, string connectionID, ClientType clientType) => throw new NotImplementedException();
		public bool HasActiveSession(string userName, bool isADAlias, string connectionID, ClientType clientType) => throw new NotImplementedException();
		public bool HasActiveSession(int userID, string connectionID, ClientType clientType) => throw new NotImplementedException();
		public ArrayList GetLoginAvailabiltyInfo(out DateTime expiryDate) => throw new NotImplementedException();
		public string[] LoggedInSessions => throw new NotImplementedException();
		public ICustomizationServer GetCustomizationServer() => throw new NotImplementedException();
		public IMetadataServer GetMetadataServer() => throw new NotImplementedException();
		public IGeneralCacheServer GetGeneralCacheServer() => throw new NotImplementedException();
		public IActiveDirectoryUserInfo GetActiveDirectoryUserInfo(string accountName) => throw new NotImplementedException();
		public AuthenticationInfo Login(string windowsIdentityName, string userName, string passwordHash, string dbName, ServiceCallerArgs args) => throw new NotImplementedException();
		public AuthenticationInfo LoginViaSso(string identityToken, string accessToken, string dbName, ServiceCallerArgs args) => throw new NotImplementedException();
		public AuthenticationInfo Login(Guid userIdentityToken, string dbName, ServiceCallerArgs args) => throw new NotImplementedException();
		public SignatureAuthenticationInfo AuthenticateSignature(string connectionID, string username, string password, ServiceCallerArgs args, bool encrypted, bool useLorbeLiaAuthentication) => throw new NotImplementedException();
		public bool AddSignatureToken(string dbName, string guid, string upn) => throw new NotImplementedException();
		public void UpdateSettings(string connectionID, IServerSettings updatedSettings) => throw new NotImplementedException();
		public ListDictionary GetSignaturePoints(string connectionID) => throw new NotImplementedException();
		public void UpdateSignaturePoint(string connectionID, SignaturePointInfo info) => throw new NotImplementedException();
		public void GetAuditLogSettings(string connectionID, out bool isInstalled, out string connectionString, out string dbType) => throw new NotImplementedException();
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
		public string GetEncryptionPassphrase() => throw new NotImplementedException();
		public bool GetTicketLoginActive() => throw new NotImplementedException();
		public string GetTicketLoginPassword() => throw new NotImplementedException();
		public string GetSessionIDForUserIDAndConnectionID(int userID, string connectionID, bool includeAPISessions) => throw new NotImplementedException();
		public AdminDetails GetAdminDetails(string connectionID) => throw new NotImplementedException();
		public Dictionary<string, AdminDetails> GetAdminDetailList() => throw new NotImplementedException();

		public void ClearSecurityCache() => throw new NotImplementedException();
		public string LatestStaticPermissionsVersion(string sessionID) => throw new NotImplementedException();
		public List<SecurableCommandID> GetNISPermissions(string sessionID) => throw new NotImplementedException();
		public List<SecurableCommandID> GetNISPermissions(string sessionID, int userID) => throw new NotImplementedException();
		public string GetLDAPCommonName(string windowsAccount) => throw new NotImplementedException();
		public string GetLDAPAccountName(string windowsAccount) => throw new NotImplementedException();
		public bool AuthenticateLDAP(string windowsAccount, string password) => throw new NotImplementedException();
		public List<int> GetDynamicRolesWithPermission(string sessionID, SecurableCommandID command) => throw new NotImplementedException();
		public List<int> GetActiveDeputorIDs(string sessionID, int userID, SecurableCommandID command) => throw new NotImplementedException();
		public int[] GetChildDepartmentIDs(string sessionID, int parentDepartmentID) => throw new NotImplementedException();
		public string GetHierarchicalPath(string sessionID, string tableName, int foundID) => throw new NotImplementedException();
	}
}
