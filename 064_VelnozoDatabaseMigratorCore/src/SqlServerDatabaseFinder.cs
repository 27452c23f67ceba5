/*
 * Finds SQL Server instances on the network, lists the databases on one server that contain a
 * DatabaseInfo table, and checks the script version stored in that table. Listing and validation
 * each open their own connection through CreateAndOpenConnection, which turns open failures into a
 * DatabaseException whose message is chosen by error class and number. The calling method disposes
 * the connection when it ends. Database names are gathered in one query and then filtered one at a
 * time over the same connection.
 */
using System.Collections.Generic;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data;
using System.Globalization;
using System;
namespace Velnozo.DatabaseMigrator.Core
{
    public class SqlServerDatabaseFinder : IServerDatabaseFinder
    {
        #region IServerDatabaseFinder Members

        public List<string> GetAvailableServers()
        {
            var list = new List<string>();
            // Enumerates the data sources visible on the network; AddServers removes duplicates
            // and the list is then sorted alphabetically.
            var dataSources = SqlDataSourceEnumerator.Instance.GetDataSources();
            AddServers(dataSources, list);

            list.Sort();
            return list;
        }

        private void AddServers(DataTable serverTables, List<string> servers)
        {
            foreach (DataRow row in serverTables.Rows)
            {
                var versionNumber = row["Version"].ToString();
                // Rows without a version are skipped, and the rest are kept only when the major
                // version is above 8, so "10.0.1600.22" passes and "8.00.194" does not.
                if (!string.IsNullOrEmpty(versionNumber))
                {
                    var version = new Version(versionNumber);
                    if (version.Major > 8)
                    {
                        var instanceNameObject = row["InstanceName"];
                        // A DBNull instance name becomes an empty string, which gives a bare
                        // server name; ServerName "DB1" with instance "SQLEXPRESS" becomes
                        // "DB1\SQLEXPRESS".
                        var instanceName = instanceNameObject != null ? instanceNameObject.ToString() : "";
                        var serverName = string.Format(CultureInfo.InvariantCulture,
                            "{0}{1}",
                            row["ServerName"],
                            string.IsNullOrEmpty(instanceName) 
                                ? "" 
                                : string.Format(CultureInfo.InvariantCulture, "\\{0}", instanceName));
                        // Names already in the list are not added again.
                        if (!servers.Contains(serverName))
                            servers.Add(serverName);
                    }
                }
            }
        }
        
        public List<string> GetDatabases(string connectionString)
        {
            var list = new List<string>();
            using (var conn = CreateAndOpenConnection(connectionString))
            {
                GetAllDatabaseNames(conn, list);
                RemoveNonLorbeLia5Databases(conn, list);
            }
            return list;
        }

        private void RemoveNonLorbeLia5Databases(SqlConnection conn, List<string> databases)
        {
            // The loop runs from the end so that RemoveAt does not shift entries not yet visited;
            // with [A, B, C], removing C leaves A and B at their indices.
            for (var i = databases.Count - 1; i > -1; i--)
            {
                var cmd = new SqlCommand(
                    string.Format(CultureInfo.InvariantCulture,
                        "SELECT COUNT(*) FROM [{0}].sys.tables WHERE Name ='DatabaseInfo'",
                        databases[i].Replace("]", "]]")),
                    conn);
                try
                {
                    var count = cmd.ExecuteScalar();
                    // A null or zero count means the database has no DatabaseInfo table, so it is
                    // dropped.
                    if (count == null || (int) count == 0)
                        databases.RemoveAt(i);
                }
                catch (SqlException)
                {
                    // We're probably having user authorization so database
                    // may not be allowed to be accessed.
                    databases.RemoveAt(i);
                }
            }            
        }

        private void GetAllDatabaseNames(SqlConnection conn, List<string> databases)
        {
            var cmd = new SqlCommand(
                "SELECT name FROM sys.databases ORDER BY name",
                conn);
            // The reader is closed in the finally block because the filtering queries that follow
            // reuse this connection, and by default a connection cannot run another command while
            // a reader is still open on it.
            var reader = cmd.ExecuteReader();
            try
            {
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        databases.Add(reader.GetString(0));
                    }
                }
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }

        public void ValidateDatabaseVersion(string connectionString)
        {
            using (var conn = CreateAndOpenConnection(connectionString))
            {
                var cmd = new SqlCommand("SELECT ScriptVersion, MinorScriptVersion FROM DatabaseInfo", conn);
                var reader = cmd.ExecuteReader();

                try
                {
                    // Only the first row is read, and an empty DatabaseInfo table passes without
                    // error.
                    if (reader != null && reader.Read())
                    {
                        var major = reader.GetInt32(0);
                        var minor = reader.GetInt32(1);

                        // Versions below 32.2 are rejected: 31.9 and 32.1 throw, while 32.2 and
                        // 33.0 pass.
                        if (major < 32 ||
                            (major == 32
                                && minor < 2))
                        {
                            throw new DatabaseException(ErrorStrings.SDatabaseVersionIncorrect);
                        }
                    }
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns an open connection that the caller must dispose; an open failure surfaces as a
        /// DatabaseException with a mapped message instead of the SqlException.
        /// </summary>
        private SqlConnection CreateAndOpenConnection(string connectionString)
        {
            var conn = new SqlConnection(connectionString);
            try
            {
                conn.Open();
            }
            catch (SqlException ex)
            {
                throw new DatabaseException(MapSqlExceptionMessage(ex));
            }
            return conn;
        }

        private static string MapSqlExceptionMessage(SqlException ex)
        {
            // Class holds the error severity. A specific message is returned only when both the
            // class and the number match one of three pairs, so number 18456 at class 14 maps to
            // the authentication message, while the same number at class 11 falls through to the
            // unknown-error text.
            var exceptionClass = Convert.ToInt32(ex.Class);
            switch (exceptionClass)
            {
                case 11:
                    if (ex.Number == 4060)
                        return ErrorStrings.SErrorConnectingToDatabase;
                    break;
                case 14:
                    if (ex.Number == 18456)
                        return ErrorStrings.SErrorAuthenticatingToDatabase;
                    break;
                case 20:
                    if (ex.Number == -2 || ex.Number == 53)
                        return ErrorStrings.SErrorConnectingToServer;
                    break;
            }

            return ErrorStrings.SUnknownErrorConnecting;
        }
    }
}
