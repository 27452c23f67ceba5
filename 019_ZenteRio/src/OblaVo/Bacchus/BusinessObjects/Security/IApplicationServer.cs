using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Security.Licencing;

namespace OblaVo.Bacchus.BusinessObjects.Security
{
	/// <summary>
	/// The application server as ApplicationServerClientProxy reaches it: served by .NET Remoting at
	/// tcp://ServiceEndpoint/ApplicationServerProxy, or loaded in-process from BacchusServer.dll.
	/// </summary>
	public interface IApplicationServer
	{
		/// <summary>
		/// Session lifetime: sessions are looked up by ID, or by user, connection and client type.
		/// </summary>
		void DropSession(string sessionID, DropSessionReason reason, ServiceCallerArgs args);
		SessionInfo GetSessionInfo(string sessionID);
		void KeepSessionAlive(string sessionID, ClientType clientType);
		bool HasActiveSession(string userName, string connectionID, ClientType clientType);
		bool HasActiveSession(string userName, bool isADAlias, string connectionID, ClientType clientType);
		bool HasActiveSession(int userID, string connectionID, ClientType clientType);
		/// <summary>
		/// The out parameter returns the expiry date alongside the availability list.
		/// </summary>
		ArrayList GetLoginAvailabiltyInfo(out DateTime expiryDate);
		string[] LoggedInSessions { get; }

		/// <summary>
		/// The subsidiary servers the client reaches through this one.
		/// </summary>
		ISecurityServer GetSecurityServer();
		ICustomizationServer GetCustomizationServer();
		IMetadataServer GetMetadataServer();
		IGeneralCacheServer GetGeneralCacheServer();

		IActiveDirectoryUserInfo GetActiveDirectoryUserInfo(string accountName);
		ServicedConnectionInfo GetConnection(string displayInfo);
		string Version { get; }

		/// <summary>
		/// The Login overloads: by name and password hash, by SSO identity and access tokens, or by
		/// a GUID identity token. Each one targets the database named.
		/// </summary>
		AuthenticationInfo Login(string windowsIdentityName, string userName, string passwordHash, string dbName, ServiceCallerArgs args);
		AuthenticationInfo LoginViaSso(string identityToken, string accessToken, string dbName, ServiceCallerArgs args);
		AuthenticationInfo Login(Guid userIdentityToken, string dbName, ServiceCallerArgs args);
		/// <summary>
		/// Signature checks return their own info type and are kept apart from session login.
		/// </summary>
		SignatureAuthenticationInfo AuthenticateSignature(string connectionID, string username, string password, ServiceCallerArgs args, bool encrypted, bool useLorbeLiaAuthentication);
		bool AddSignatureToken(string dbName, string guid, string upn);

		void UpdateSettings(string connectionID, IServerSettings updatedSettings);
		ListDictionary GetSignaturePoints(string connectionID);
		void UpdateSignaturePoint(string connectionID, SignaturePointInfo info);
		/// <summary>
		/// Results come back through out parameters, not a return value.
		/// </summary>
		void GetAuditLogSettings(string connectionID, out bool isInstalled, out string connectionString, out string dbType);
		void GetFDALicenceFeatures(out bool isSignatureFeatureInstalled, out bool isUserLockOutFeatureInstalled, out bool isSessionTimeOutFeatureInstalled);
		void UpdateIncidentReactionTime(string connectionID, int reactionTime, int reactionTimeUnit);
		void GetIncidentReactionTime(string connectionID, out int reactionTime, out int reactionTimeUnit);

		LicenceDetails GetCurrentLicenceDetails();
		List<DbLicenceAllocation> GetDatabaseLicenceAllocations();
		bool IsFeatureEnabled(BooleanKeyType featureType);

		bool OccurrenceRoutingEnabled(string connectionID);
		void UpdateOccurrenceRoutingEnabled(string connectionID, bool isOccurrenceRoutingEnabled);
		int GetCatchAllUserID(string connectionID);
		OccurrenceDynamicFieldInfo[] GetDynamicFields(string connectionID);
		string[] GetConfidentialFields(string connectionID);

		/// <summary>
		/// External service URLs and keys are read and written here. Each setter returns a bool
		/// result.
		/// </summary>
		string GetRiskApiUrl();
		string GetRiskApiKey();
		string GetPerformanceMonitorUrl();
		string GetRiskSiteUrl();
		bool SetPerformanceMonitorUrl(string performanceMonitorUrl);
		bool SetRiskSiteUrl(string riskSiteUrl);
		bool SetRiskApiUrl(string riskApiUrl);
		bool SetRiskApiKey(string riskApiKey);
		bool GetDisabledAcademySyncAuditLogFlag();
		string GetEncryptionPassphrase();
		bool GetTicketLoginActive();
		string GetTicketLoginPassword();
		/// <summary>
		/// The flag decides whether API sessions count when the session ID is looked up.
		/// </summary>
		string GetSessionIDForUserIDAndConnectionID(int userID, string connectionID, bool includeAPISessions);

		AdminDetails GetAdminDetails(string connectionID);
		Dictionary<string, AdminDetails> GetAdminDetailList();
	}
}
