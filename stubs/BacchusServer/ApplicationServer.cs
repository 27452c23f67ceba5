// Stand-in for the product's application server (BacchusServer), which is not in this repository: a plain
// program that serves IApplicationServer with its customisation and security servers by .NET Remoting at
// tcp://127.0.0.1:<port>/ApplicationServerProxy, the port given on its command line. Only the members the
// product calls answer; the others throw NotImplementedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Security.Licencing;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Server
{
	/// <summary>
	/// Hands out one database, the connection "Bacchus" of its config, with the appSettings DatabaseType and
	/// AuthenticationMode, and knows one user (UserName), signed in with any password. It keeps the sessions of
	/// its sign-ins, and the customised labels and security rules handed to it (none at start). The licence it
	/// reports has always expired.
	/// </summary>
	public class ApplicationServer : MarshalByRefObject, IApplicationServer, ICustomizationServer, ISecurityServer
	{
		public const int UserID = 7;
		public static readonly string UserName = Setting("UserName", "jsmith");
		public static string DbType = Setting("DatabaseType", "SQLServer");
		public static AuthenticationMode Mode = (AuthenticationMode)Enum.Parse(typeof(AuthenticationMode), Setting("AuthenticationMode", "LorbeLiaUserAndPassword"));
		public static string RiskApiUrl, RiskApiKey, RiskSiteUrl;
		/// <summary>Sessions by session ID.</summary>
		public static readonly Dictionary<string, SessionInfo> Sessions = new Dictionary<string, SessionInfo>();
		/// <summary>Customisations by culture: path to ServicedCustomisationInfo.</summary>
		public static readonly Dictionary<string, Hashtable> Labels = new Dictionary<string, Hashtable>();
		/// <summary>The security rules, for every object type: dynamic roles by ID (DynamicStateDefinition), the
		/// command each role gives, the states that give a command, and the state definitions (XML) of a static permission.</summary>
		public static readonly Hashtable DynamicRoles = new Hashtable();
		public static readonly Dictionary<int, SecurableCommandID> RolePermissions = new Dictionary<int, SecurableCommandID>();
		public static readonly List<DynamicStateDefinition> StatePermissions = new List<DynamicStateDefinition>();
		public static readonly Dictionary<SecurableCommandID, string[]> StaticPermissionStates = new Dictionary<SecurableCommandID, string[]>();
		private static readonly object sync = new object();
		private static bool started;

		public static void Main(string[] args)
		{
			Start(int.Parse(args[0]));
			Console.WriteLine("Application server stand-in at tcp://127.0.0.1:" + args[0] + "/ApplicationServerProxy; Ctrl-C stops it.");
			Thread.Sleep(Timeout.Infinite);
		}

		public static void Start(int port)
		{
			lock (sync)
			{
				if (started) return;
				ChannelServices.RegisterChannel(new TcpChannel(new Hashtable { ["port"] = port, ["bindTo"] = "127.0.0.1" }, null, null), false);
				RemotingServices.Marshal(new ApplicationServer(), "ApplicationServerProxy");
				started = true;
			}
		}

		private static string Setting(string key, string otherwise) => ConfigurationManager.AppSettings[key] ?? otherwise;

		public override object InitializeLifetimeService() => null;

		public string Version => "stand-in 1.0";
		public ServicedConnectionInfo GetConnection(string displayInfo)
			=> new ServicedConnectionInfo(ConfigurationManager.ConnectionStrings["Bacchus"].ConnectionString, DbType, "SqlServer", displayInfo, Mode);
		public ArrayList GetLoginAvailabiltyInfo(out DateTime expiryDate)
		{
			expiryDate = DateTime.Today.AddDays(-1);
			return new ArrayList { GetConnection("Bacchus") };
		}
		public string GetEncryptionPassphrase() => ConfigurationManager.AppSettings["EncryptionPassphrase"];
		public AuthenticationInfo Login(string windowsIdentityName, string userName, string passwordHash, string dbName, ServiceCallerArgs args)
		{
			if (userName != UserName) return new AuthenticationInfo { UserID = -1, SessionID = "", FailuresRemaining = 4 };
			string sessionID = Guid.NewGuid().ToString();
			lock (Sessions) Sessions[sessionID] = new SessionInfo(UserID, userName, CountableKeyType.WorkGroupUsers, dbName, "", "");
			return new AuthenticationInfo { UserID = UserID, SessionID = sessionID, FailuresRemaining = 5 };
		}
		public SessionInfo GetSessionInfo(string sessionID)
		{
			lock (Sessions) return Sessions.TryGetValue(sessionID, out SessionInfo session) ? session : null;
		}
		public bool HasActiveSession(string userName, bool isADAlias, string connectionID, ClientType clientType)
		{
			lock (Sessions) return Sessions.Values.Any(s => s.UserName == userName && s.ConnectionID == connectionID);
		}
		public void KeepSessionAlive(string sessionID, ClientType clientType) { }
		public void GetAuditLogSettings(string connectionID, out bool isInstalled, out string connectionString, out string dbType)
		{
			isInstalled = false; connectionString = dbType = null;
		}
		public string GetRiskApiUrl() => RiskApiUrl;
		public string GetRiskApiKey() => RiskApiKey;
		public string GetRiskSiteUrl() => RiskSiteUrl;

		public ICustomizationServer GetCustomizationServer() => this;
		public Hashtable GetCustomisations(string sessionID, string culture) => Labels.TryGetValue(culture, out Hashtable labels) ? labels : new Hashtable();
		public string GetLabelNoSession(string connectionID, string path, string culture, bool isMetadataPath)
			=> GetCustomisations(connectionID, culture)[path] is ServicedCustomisationInfo info ? info.Label : path;

		public ISecurityServer GetSecurityServer() => this;
		public Hashtable GetDynamicRoleDefinitions(string sessionID, SecurableObjectType objectType) => DynamicRoles;
		public List<int> DynamicRolesToEvaluate(string sessionID, SecurableObjectType objectType) => DynamicRoles.Keys.Cast<int>().ToList();
		public List<SecurableCommandID> GetUnconditionalInstanceSpecificPermissions(string sessionID, SecurableObjectType objectType, int userID, int instanceKey, List<int> dynamicRoleIDs)
			=> dynamicRoleIDs.Where(RolePermissions.ContainsKey).Select(r => RolePermissions[r]).ToList();
		public DynamicStateDefinition[] GetConditionalInstanceSpecificPermissions(string sessionID, SecurableObjectType objectType, int userID, int instanceKey, List<int> dynamicRoleIDs)
			=> StatePermissions.ToArray();
		public string[] GetStateDefForStaticPermission(string sessionID, SecurableCommandID command)
			=> StaticPermissionStates.TryGetValue(command, out string[] states) ? states : new string[0];
		public string GetUserDepartmentPath(string sessionID, int userID) => "";
		public Hashtable GetDeputisedPermissions(string sessionID, int userID) => new Hashtable();

		public void DropSession(string sessionID, DropSessionReason reason, ServiceCallerArgs args) => throw new NotImplementedException();
		public bool HasActiveSession(string userName, string connectionID, ClientType clientType) => throw new NotImplementedException();
		public bool HasActiveSession(int userID, string connectionID, ClientType clientType) => throw new NotImplementedException();
		public string[] LoggedInSessions => throw new NotImplementedException();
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
		public string GetPerformanceMonitorUrl() => throw new NotImplementedException();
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
