/*
 * Reads SQL Server connection settings from Windows Installer session properties, turns them into
 * an SMO ServerConnection, and scans a connected SMO server for a database or login by name.
 * Callers read the settings first, build the connection, connect a Server with it, then run the
 * existence checks.
 */
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.Deployment.WindowsInstaller;

namespace Garnoro.Install.CustomActions
{
    class CustomActionHelper
    {
        /// <summary>
        /// Copies the main database settings straight from session properties with no fallback; an
        /// unset property arrives as an empty string, which callers such as ValidateSqlServer test
        /// for.
        /// </summary>
        public static void GetBacchusSqlServerInfo(Session session, out string username, out string password, out string serverName, out string authenticationMode, out string catalog, out string appUser)
        {
            username = session[@"IS_SQLSERVER_USERNAME"];
            password = session[@"IS_SQLSERVER_PASSWORD"];
            serverName = session[@"IS_SQLSERVER_SERVER"];
            authenticationMode = session[@"IS_SQLSERVER_AUTHENTICATION"];
            catalog = session[@"IS_SQLSERVER_DATABASE"];
            appUser = session["GQ_QPULSEAPPUSER"];
        }

        public static void GetAuditLogSqlServerInfo(Session session, out string username, out string password, out string serverName, out string authenticationMode, out string catalog, out string appUser)
        {
            string result = string.Empty;
            result = session["GQ_AUDITDB_USERNAME"];
            // Each audit setting falls back to its IS_SQLSERVER_ counterpart only when empty: with
            // GQ_AUDITDB_SERVER empty and IS_SQLSERVER_SERVER set to SRV1, serverName becomes
            // SRV1.
            username = (result == string.Empty) ? session[@"IS_SQLSERVER_USERNAME"] : result;
            result = session["GQ_AUDITDB_PASSWORD"];
            password = (result == string.Empty) ? session[@"IS_SQLSERVER_PASSWORD"] : result;
            result = session["GQ_AUDITDB_SERVER"];
            serverName = (result == string.Empty) ? session[@"IS_SQLSERVER_SERVER"] : result;
            result = session["GQ_AUDITDB_AUTHENTICATION"];
            authenticationMode = (result == string.Empty) ? session[@"IS_SQLSERVER_AUTHENTICATION"] : result;
            result = session["GQ_AUDITDB_DATABASE"];
            catalog = (result == string.Empty) ? session[@"IS_SQLSERVER_DATABASE"] : result;
            // The app user has no fallback and stays empty when GQ_AUDITLOG_USERNAME is unset.
            appUser = session["GQ_AUDITLOG_USERNAME"];
        }

        /// <summary>
        /// Linear scan with an exact, case-sensitive string comparison that stops at the first
        /// match.
        /// </summary>
        public static bool LorbeLiaDataBaseExists(Server server, string databaseName)
        {
            foreach (Microsoft.SqlServer.Management.Smo.Database database in server.Databases)
            {
                if (database.Name == databaseName)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool AppUserExists(Server server, string appUser)
        {
            foreach (Login login in server.Logins)
            {
                if (login.Name == appUser)
                {
                    return true;
                }
            }

            return false;
        }

        public static ServerConnection GetConnectionInfo(string serverName, string username, string password, string authenticationMode)
        {
            ServerConnection connection = new ServerConnection(serverName, username, password);
            // Mode "0" selects integrated Windows authentication; any other value, empty included,
            // logs in with the SQL login in username and password.
            connection.LoginSecure = (authenticationMode == @"0") ? true : false;
            // Each connection is opened outside the connection pool.
            connection.NonPooledConnection = true;

            return connection;
        }
    }
}
