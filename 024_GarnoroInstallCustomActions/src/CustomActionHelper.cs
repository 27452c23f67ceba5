/*
 * Gathers SQL Server connection settings from installer properties and runs small lookups against
 * an SMO server for the custom actions. The two Get...Info methods fill the same six out values,
 * one set for the main database and one for the audit log database. GetConnectionInfo turns the
 * server, credentials and mode into a ServerConnection, and the two Exists methods then search a
 * server that the caller has already connected.
 */
using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

namespace Garnoro.Install.CustomActions
{
    internal class CustomActionHelper
    {
        public static void GetBacchusSqlServerInfo(Session session, out string username, out string password, out string serverName, out string authenticationMode, out string catalog, out string appUser)
        {
            username = session["IS_SQLSERVER_USERNAME"];
            password = session["IS_SQLSERVER_PASSWORD"];
            serverName = session["IS_SQLSERVER_SERVER"];
            authenticationMode = session["IS_SQLSERVER_AUTHENTICATION"];
            catalog = session["IS_SQLSERVER_DATABASE"];
            appUser = session["GQ_QPULSEAPPUSER"];
        }

        /// <summary>
        /// Each audit setting falls back separately to its IS_SQLSERVER_ counterpart when its own
        /// property is empty. For example, a blank GQ_AUDITDB_SERVER with IS_SQLSERVER_SERVER set
        /// to DBHOST yields DBHOST, while a non-empty GQ_AUDITDB_USERNAME is still used with it.
        /// The app user has no fallback.
        /// </summary>
        public static void GetAuditLogSqlServerInfo(Session session, out string username, out string password, out string serverName, out string authenticationMode, out string catalog, out string appUser)
        {
            string tempValue = string.Empty;

            tempValue = session["GQ_AUDITDB_USERNAME"];
            username = (tempValue == string.Empty) ? session["IS_SQLSERVER_USERNAME"] : tempValue;

            tempValue = session["GQ_AUDITDB_PASSWORD"];
            password = (tempValue == string.Empty) ? session["IS_SQLSERVER_PASSWORD"] : tempValue;

            tempValue = session["GQ_AUDITDB_SERVER"];
            serverName = (tempValue == string.Empty) ? session["IS_SQLSERVER_SERVER"] : tempValue;

            tempValue = session["GQ_AUDITDB_AUTHENTICATION"];
            authenticationMode = (tempValue == string.Empty) ? session["IS_SQLSERVER_AUTHENTICATION"] : tempValue;

            tempValue = session["GQ_AUDITDB_DATABASE"];
            catalog = (tempValue == string.Empty) ? session["IS_SQLSERVER_DATABASE"] : tempValue;

            appUser = session["GQ_AUDITLOG_USERNAME"];
        }

        public static bool LorbeLiaDataBaseExists(Microsoft.SqlServer.Management.Smo.Server server, string databaseName)
        {
            foreach (Microsoft.SqlServer.Management.Smo.Database db in server.Databases)
            {
                // Names are compared with ordinal, case-sensitive equality, so a database named
                // Sales is not found when asked for sales.
                if (db.Name == databaseName)
                    return true;
            }

            return false;
        }

        public static bool AppUserExists(Microsoft.SqlServer.Management.Smo.Server server, string appUser)
        {
            foreach (Login login in server.Logins)
            {
                // The same ordinal, case-sensitive comparison applies to login names.
                if (login.Name == appUser)
                    return true;
            }

            return false;
        }

        public static ServerConnection GetConnectionInfo(string serverName, string username, string password, string authenticationMode)
        {
            ServerConnection connection = new ServerConnection(serverName, username, password);
            // Only the value 0 selects Windows integrated authentication, where the username and
            // password are not used; any other value, including empty, selects SQL Server
            // authentication with them.
            connection.LoginSecure = authenticationMode == "0";
            // The connection is not pooled, so each action opens its own physical connection.
            connection.NonPooledConnection = true;

            return connection;
        }
    }

}
