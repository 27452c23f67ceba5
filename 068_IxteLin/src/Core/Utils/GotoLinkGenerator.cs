using System;
using System.Configuration;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Messaging.ServerInterface;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Filters.Conditions;
using IxteLin.Contracts.Fault;
using ConnectionInfo = OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo;

namespace IxteLin.Core.Utils
{
    /// <summary>
    /// Responsible for generating goto links
    /// </summary>
    public class GotoLinkGenerator
    {
        /// <summary>
        /// The message texts become fault messages when a required setting or connection is
        /// missing.
        /// </summary>
        private const string ConnectionInfoNotSetMessage = "ConnectionInfo has not been set";
        private const string LorbeLiaWebLocationNotSetMessage = "LorbeLiaWebLocation has not been set";
        private const string LorbeLiaWebDomainNameNotSetMessage = "LorbeLiaWebDomainName has not been set";
        private GotoLinkGenerator() { }

        /// <summary>
        /// Generates a goto link.
        /// Requires that the goto link generator has been set up to access LorbeLia.
        /// </summary>
        public static string GenerateGotoLink(Condition gotoCondition, Type gotoListType)
        {
            // These overloads use the current user's connection, so a user must be logged in on
            // this thread.
            return GenerateGotoLink(GetConnectionInfo(), gotoCondition, gotoListType);
        }

        /// <summary>
        /// Generates a goto link for the audit.
        /// Requires that the goto link generator has been set up to access LorbeLia.
        /// </summary>
        public static string GenerateGotoAuditLink(int auditId)
        {
            return GenerateGotoAuditLink(GetConnectionInfo(), auditId);
        }

        /// <summary>
        /// Generates a goto link for the document.
        /// Requires that the goto link generator has been set up to access LorbeLia.
        /// </summary>
        public static string GenerateGotoDocumentLink(int revisionId)
        {
            return GenerateGotoDocumentLink(GetConnectionInfo(), revisionId);
        }

        /// <summary>
        /// Generates a goto link for the incident.
        /// Requires that the goto link generator has been set up to access LorbeLia.
        /// </summary>
        public static string GenerateGotoIncidentLink(int incidentId)
        {
            return GenerateGotoIncidentLink(GetConnectionInfo(), incidentId);
        }
	
        /// <summary>
        /// Generates a goto link.
        /// </summary>
        /// <param name="connectionInfo">The connection info to LorbeLia Web</param>
        /// <param name="gotoCondition">The condition</param>
        /// <param name="gotoListType">The list type</param>
        public static string GenerateGotoLink(ConnectionInfo connectionInfo, Condition gotoCondition, Type gotoListType)
        {
            if (connectionInfo == null)
                Global.Throw(ConnectionInfoNotSetMessage, ServiceFaultCode.UnexpectedError);
            // The db query value passed here is the connection's ConnectionID.
            return GetGotoLink(GenerateGotoID(connectionInfo, gotoCondition, gotoListType),
                connectionInfo.ConnectionID);
        }

        /// <summary>
        /// Generates a goto link for the audit.
        /// </summary>
        /// <param name="connectionInfo">The connection info to LorbeLia Web</param>
        /// <param name="auditId">The audit id</param>
        static string GenerateGotoAuditLink(ConnectionInfo connectionInfo, int auditId)
        {
            if (connectionInfo == null)
                Global.Throw(ConnectionInfoNotSetMessage, ServiceFaultCode.UnexpectedError);
            return GetGotoAuditLink(auditId, connectionInfo?.ConnectionID);
        }

        /// <summary>
        /// Generates a goto link for the document.
        /// </summary>
        /// <param name="connectionInfo">The connection info to LorbeLia Web</param>
        /// <param name="revisionId">The revision id</param>
        static string GenerateGotoDocumentLink(ConnectionInfo connectionInfo, int revisionId)
        {
            if (connectionInfo == null)
                Global.Throw(ConnectionInfoNotSetMessage, ServiceFaultCode.UnexpectedError);
            return GetGotoDocumentLink(revisionId, connectionInfo?.ConnectionID);
        }

        /// <summary>
        /// Generates a goto link for the incident.
        /// </summary>
        /// <param name="connectionInfo">The connection info to LorbeLia Web</param>
        /// <param name="incidentId">The incident id</param>
        static string GenerateGotoIncidentLink(ConnectionInfo connectionInfo, int incidentId)
        {
            if (connectionInfo == null)
                Global.Throw(ConnectionInfoNotSetMessage, ServiceFaultCode.UnexpectedError);
            return GetGotoIncidentLink(incidentId, connectionInfo?.ConnectionID);
        }

        private static int GenerateGotoID(ConnectionInfo connectionInfo, Condition gotoCondition, Type gotoListType)
        {
            // With a null condition no row is stored and the link carries cid=-1.
            int id = -1;
            if (gotoCondition != null)
            {
                
                // A new database connection is opened for every goto id.
                using (IDbConnection connection = ConnectionFactory.GetConnection(connectionInfo.ConnectionString, connectionInfo.DbType))
                {
                    connection.Open();
                    try
                    {
                        IDataParameter conditionParam = ConnectionFactory.GetParameter("@Condition", ConditionUtils.SerializeCondition(gotoCondition), null, connectionInfo.DbType);
                        IDataParameter typeNameParam = ConnectionFactory.GetParameter("@TypeName", TypeNameStorage.Transform(gotoListType.FullName), string.Empty, connectionInfo.DbType);
                        IDataParameter registerParam = ConnectionFactory.GetParameter("@Register", GetRegisterType(gotoListType), -1, connectionInfo.DbType);

                        IDbCommand command = connection.CreateCommand();
                        command.CommandType = CommandType.StoredProcedure;
                        command.CommandText = "InsertMessageGotoCondition";
                        command.Parameters.Add(conditionParam);
                        command.Parameters.Add(typeNameParam);
                        command.Parameters.Add(registerParam);

                        // The stored procedure must return an int; a null, DBNull or other numeric
                        // type makes this cast throw.
                        id = (int)command.ExecuteScalar();
                    }
                    finally
                    {
                        // The connection is closed even if the insert fails, and the using block
                        // then disposes it.
                        connection.Close();
                    }
                }
            }
            return id;
        }

        private static string GetGotoLink(int gotoConditionId, string dbDisplayName)
        {
            // The LorbeLiaWebLocation app setting must be set; it is the base that goto.aspx is
            // appended to.
            string bacchusWebLocation = GetBacchusWebLocation();

            if (string.IsNullOrEmpty(bacchusWebLocation))
                Global.Throw(LorbeLiaWebLocationNotSetMessage, ServiceFaultCode.MissingConfigValueFault);

            UriBuilder builder = new UriBuilder(bacchusWebLocation);
            // One trailing slash is trimmed so the result has no doubled slash: "/web/" gives
            // "/web/goto.aspx".
            if (builder.Path.EndsWith("/"))
            {
                builder.Path = builder.Path.Remove(builder.Path.Length - 1, 1);
            }

            builder.Path = builder.Path + "/goto.aspx";
            // Values are inserted as they are; an id of 42 gives "cid=42&db=" followed by the db
            // value.
            builder.Query = string.Format("cid={0}&db={1}", gotoConditionId, dbDisplayName);

            return builder.ToString();
        }

        private static string GetGotoAuditLink(int auditId, string dbDisplayName)
        {
            // The host is built as the database value, a dot, then the configured domain, always
            // over http.
            return string.Format("http://{0}.{1}/default.aspx?ViewID=Audit_DetailView&ObjectKey={2}&ObjectClassName=Bacchus.Xpo.BusinessObjects.Audits.Audit&mode=View", dbDisplayName, GetDomainName(), auditId);
        }

        private static string GetGotoDocumentLink(int revisionId, string dbDisplayName)
        {
            return string.Format("http://{0}.{1}/default.aspx?ViewID=Revision_DetailView_Active&ObjectKey={2}&ObjectClassName=Bacchus.Xpo.BusinessObjects.Documents.Revision&mode=View", dbDisplayName, GetDomainName(), revisionId);
        }

        private static string GetGotoIncidentLink(int incidentId, string dbDisplayName)
        {
            return string.Format("http://{0}.{1}/default.aspx?ViewID=Incident_DetailView&ObjectKey={2}&ObjectClassName=Bacchus.Xpo.BusinessObjects.Incidents.Incident&mode=View", dbDisplayName, GetDomainName(), incidentId);
        }

        private static int GetRegisterType(Type gotoListType)
        {
            return -1;
        }

        private static string GetBacchusWebLocation()
        {
            return ConfigurationManager.AppSettings["LorbeLiaWebLocation"];
        }

        private static string GetBacchusWebDomainName()
        {
            return ConfigurationManager.AppSettings["LorbeLiaWebDomainName"];
        }

        private static ConnectionInfo GetConnectionInfo()
        {
            // The connection comes from the current user's connection id and culture.
            ServicedConnectionInfo userConnectionInfo = ServerConnectionRetriever.GetConnection(IdentityUtils.GetCurrentUserConnectionID());

            return new ConnectionInfo(userConnectionInfo.DisplayName, userConnectionInfo.ConnectionString, 
                userConnectionInfo.Provider, userConnectionInfo.DBType, IdentityUtils.GetCurrentuserCulture());
        }

        private static string GetDomainName()
        {
            string bacchusWebDomainName = GetBacchusWebDomainName();

            if (string.IsNullOrEmpty(bacchusWebDomainName))
            {
                Global.Throw(LorbeLiaWebDomainNameNotSetMessage, ServiceFaultCode.MissingConfigValueFault);
            }
            else if (bacchusWebDomainName.EndsWith("/"))
            {
                // Only one trailing slash is removed, so a value ending in "//" keeps one slash.
                bacchusWebDomainName = bacchusWebDomainName.Remove(bacchusWebDomainName.Length - 1, 1);
            }

            return bacchusWebDomainName;
        }
    }
}
