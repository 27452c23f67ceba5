/*
 * Windows Installer custom actions that inspect SQL Server through SMO and report back through
 * session properties, the install log and sometimes a message box. Each action reads connection
 * settings from the session via CustomActionHelper, builds a connection, connects and runs one
 * check: listing local servers, matching an instance name, finding databases and logins, or
 * reading a version. Actions share state only through session properties such as GQ_SQLMixedMode,
 * GQ_DBExists and GQ_APPUSEREXISTS, which several actions write. Most failures are caught and
 * returned as Failure; ValidateAuditSqlServer shows them in a dialog and returns Success.
 */
namespace Garnoro.Install.CustomActions.Database
{
    using System;
    using System.Windows.Forms;
    using System.Linq;
    using Microsoft.Deployment.WindowsInstaller;
    using Microsoft.SqlServer.Management.Smo;
    using Microsoft.SqlServer.Management.Common;
	using System.Data.SqlClient;
	
	public class Database
    {
        /// <summary>
        /// Major version compared in GetIsSQLServer2000Selected; servers at or below it count as
        /// SQL Server 2000 or older.
        /// </summary>
        private const int CSqlServer2000MajorVersion = 8;

        #region Custom Action Methods

        [CustomAction]
        public static ActionResult IsSqlSmoInstalled(Session session)
        {
            // Publishes the SmoProxy check as Yes or No in GQ_SQLDMOINSTALLED; the action itself
            // returns Success either way.
            session["GQ_SQLDMOINSTALLED"] = SmoProxy.SmoIsInstalled() ? "Yes" : "No";

            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult PopulateSqlServerComboBox(Session session)
        {
            // Rows go into the installer's ComboBox table, whose four columns take the property,
            // order, value and text of each entry.
            using (Microsoft.Deployment.WindowsInstaller.View view = session.Database.OpenView("SELECT * FROM ComboBox"))
            {
                try
                {

                    // The view has to be executed before InsertTemporary can add rows through it.
                    view.Execute();
                    string value = string.Empty;
                    // Passing true limits the enumeration to local servers; each row's Name
                    // becomes one combo entry.
                    System.Data.DataTable dataTable = SmoApplication.EnumAvailableSqlServers(true);
                
					for (int row = 0; row < dataTable.Rows.Count; row++)
                    {
                        using (Record record = new Record(4))
                        {
                            var dataRow = dataTable.Rows[row];
                            value = ((string)dataRow["Name"]);
                            record.SetString(1, @"IS_SQLSERVER_SERVER");
                            // Order is the zero-based row index, so entries keep the enumeration
                            // order; the value and the display text are the same server name.
                            record.SetInteger(2, row);
                            record.SetString(3, value);
                            record.SetString(4, value);
                            // Temporary rows exist only for this install session and are not
                            // written into the package.
                            view.InsertTemporary(record);
                        }

                    }
                }
                catch (System.Exception exc)
                {
                    // Any failure, including a Name cell that is not a string, is shown as an
                    // error and fails the action; rows already inserted are not removed.
                    using (Record record = new Record(1))
                    {
                        record.SetString(1, exc.Message);
                        session.Message(InstallMessage.Error, record);
                    }

                    return ActionResult.Failure;
                }
            }

            return ActionResult.Success;
        }

         [CustomAction]
        public static ActionResult CheckForExistingSqlServerInstance(Session session)
        {
            // A single one-field record is reused for every log message in this action.
            Record record = new Record(1);

            try
            {
                string sqlInstanceName = string.Empty;
                string gqInstanceName = session["GQ_INSTANCENAME"];

                System.Data.DataTable dataTable = SmoApplication.EnumAvailableSqlServers(true);
                record.SetString(1, string.Format(@"CheckForExistingSqlServerInstance: Instance count {0}", dataTable.Rows.Count));
                session.Message(InstallMessage.Info, record);
                // Look for the SQL instance name specified by the GQ_INSTANCENAME property
                foreach (System.Data.DataRow dataRow in dataTable.Rows)
                {
                    // Convert.ToString turns a DBNull Instance cell into an empty string, so an
                    // empty GQ_INSTANCENAME matches such a row.
                    sqlInstanceName = Convert.ToString(dataRow["Instance"]);
                    record.SetString(1, string.Format(@"CheckForExistingSqlServerInstance: Found instance named {0}", sqlInstanceName));
                    session.Message(InstallMessage.Info, record);
                    // Both sides are lower-cased, so SQLEXPRESS matches sqlexpress.
                    if (sqlInstanceName.ToLower() == gqInstanceName.ToLower())
                    {
                        record.SetString(1, string.Format(@"CheckForExistingSqlServerInstance: This instance has the same name specified by the GQ_INSTANCENAME property, therefore we won't attempt to Install a SQL Express instance"));
                        session.Message(InstallMessage.Info, record);
                        // GQ_MSDEINSTALLED is only ever set to Yes; when no instance matches, the
                        // property keeps whatever value it already had.
                        session["GQ_MSDEINSTALLED"] = "Yes";
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the enumeration or the property reads fail the action.
                record.SetString(1, string.Format(@"CheckForExistingSqlServerInstance: Exception occurred, message: {0}", ex.Message));
                session.Message(InstallMessage.Error, record);
                return ActionResult.Failure;
            }

            record.SetString(1, @"CheckForExistingSqlServerInstance: Custom action completed successfully.");
            session.Message(InstallMessage.Info, record);
            record.Close();
            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult ValidateSqlServer(Session session)
        {
            Record record = new Record(1);
            string result = string.Empty;

            string username;
            string password;
            string serverName;
            string authenticationMode;
            string catalog;
            string appUser;

            // Reads the main database settings; the catalog and app user drive the two existence
            // checks below.
            CustomActionHelper.GetBacchusSqlServerInfo(session, out username, out password, out serverName, out authenticationMode, out catalog, out appUser);

            // An empty server name fails the action before any connection is attempted.
            if (serverName != string.Empty)
            {
                record.SetString(1, string.Format(@"The user has selected a server on {0} to install the Q-Pulse database.", serverName));
                session.Message(InstallMessage.Info, record);
            }
            else
            {
                record.SetString(1, @"ValidateSqlServer: The user has failed to correctly select a SQL Server instance.");
                session.Message(InstallMessage.Error, record);
                return ActionResult.Failure;
            }

            try
            {
                ServerConnection connection = CustomActionHelper.GetConnectionInfo(serverName,
                username,
                password,
                authenticationMode);

                Server server = new Server(connection);
                server.ConnectionContext.Connect();

                // Records whether the server accepts SQL logins as well as Windows logins.
                session["GQ_SQLMixedMode"] = (server.Settings.LoginMode == ServerLoginMode.Mixed) ? @"Yes" : @"No";

                // An existing database is only reported, in the log and in a dialog with the
                // method prefix stripped; validation still succeeds.
                if(CustomActionHelper.LorbeLiaDataBaseExists(server, catalog))
                {
                    result = string.Format(@"ValidateSqlServer: A database with the name {0} already exists on the chosen server", catalog);
                    record.SetString(1, result);
                    session.Message(InstallMessage.Info, record);
                    MessageBox.Show(result.Replace(@"ValidateSqlServer: ", string.Empty));
                }

                // GQ_APPUSEREXISTS is only set to Yes and never reset to No, so a Yes written
                // earlier in the session by this action or ValidateAuditSqlServer stays.
                if (CustomActionHelper.AppUserExists(server, appUser))
                {
                    result = string.Format(@"ValidateSqlServer: A login with the name {0} already exits on the chosen server", appUser);
                    record.SetString(1, result);
                    session.Message(InstallMessage.Info, record);
                    session["GQ_APPUSEREXISTS"] = "Yes";
                }

            }
            catch (Exception exc)
            {
                // Connection or query failures fail the action.
                record.SetString(1, string.Format(@"ValidateSqlServer: Error - {0}", exc.Message));
                session.Message(InstallMessage.Error, record);
                return ActionResult.Failure;
            }

            record.SetString(1, string.Format(@"ValidateSqlServer: Completed successfully"));
            session.Message(InstallMessage.Info, record);
            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult ValidateSqlServerToUpgrade(Session session)
        {
            Record record = new Record(1);
            string result = string.Empty;

            string username;
            string password;
            string serverName;
            string authenticationMode;
            string catalog;
            string appUser;

            // Unlike ValidateSqlServer, the server name is passed to the connection without an
            // empty check.
            CustomActionHelper.GetBacchusSqlServerInfo(session, out username, out password, out serverName, out authenticationMode, out catalog, out appUser);

            try
            {
                ServerConnection connection = CustomActionHelper.GetConnectionInfo(serverName,
                username,
                password,
                authenticationMode);

                Server server = new Server(connection);
                server.ConnectionContext.Connect();

                // A connected server always gets GQ_DBExists set to Yes or No; a missing database
                // warns the user but still returns Success.
                if (CustomActionHelper.LorbeLiaDataBaseExists(server, catalog))
                {
                    session["GQ_DBExists"] = "Yes";
                }
                else
                {
                    result = string.Format(@"ValidateSqlServerToUpgrade: No Q-Pulse database present on the server at {0}", serverName);
                    record.SetString(1, result);
                    session.Message(InstallMessage.Warning, record);
                    session["GQ_DBExists"] = "No";
                    MessageBox.Show(result.Replace(@"ValidateSqlServerToUpgrade: ", string.Empty));
                }
            }
            catch (Exception exc)
            {
                record.SetString(1, string.Format(@"ValidateSqlServerToUpgrade: Error - {0}", exc.Message));
                session.Message(InstallMessage.Error, record);
                return ActionResult.Failure;
            }

            record.SetString(1, string.Format(@"ValidateSqlServerToUpgrade: Completed successfully"));
            session.Message(InstallMessage.Info, record);
            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult GetIsSQLServer2000Selected(Session session)
        {
            Record record = new Record(1);
            string result = string.Empty;

            string username;
            string password;
            string serverName;
            string authenticationMode;
            string catalog;
            string appUser;

            CustomActionHelper.GetBacchusSqlServerInfo(session, out username, out password, out serverName, out authenticationMode, out catalog, out appUser);

            try
            {
                ServerConnection connection = CustomActionHelper.GetConnectionInfo(serverName,
                 username,
                 password,
                 authenticationMode);

                Server server = new Server(connection);
                server.ConnectionContext.Connect();

                // VersionMajor 8 gives Yes; 9 or higher gives No.
                if (server.VersionMajor <= CSqlServer2000MajorVersion)
                {
                    session["IsSQLServer2000Selected"] = @"Yes";
                    record.SetString(1, @"GetIsSQLServer2000Selected: The selected SQL Server is SQL Server 2000 or less");
                    session.Message(InstallMessage.Info, record);
                }
                else
                {
                    session["IsSQLServer2000Selected"] = @"No";
                    record.SetString(1, @"GetIsSQLServer2000Selected: The selected SQL Server greater than SQL 2000");
                    session.Message(InstallMessage.Info, record);
                }

            }
            catch (Exception exc)
            {
                record.SetString(1, string.Format(@"GetIsSQLServer2000Selected: Error - {0}", exc.Message));
                session.Message(InstallMessage.Error, record);
                return ActionResult.Failure;
            }

            record.SetString(1, string.Format(@"GetIsSQLServer2000Selected: Completed successfully"));
            session.Message(InstallMessage.Info, record);
            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult ValidateBacchusDatabaseForAuditLog(Session session)
        {
            Record record = new Record(1);
            string result = string.Empty;

            string username;
            string password;
            string serverName;
            string authenticationMode;
            string catalog;
            string appUser;

            CustomActionHelper.GetBacchusSqlServerInfo(session, out username, out password, out serverName, out authenticationMode, out catalog, out appUser);

            // The connection and server are created outside the try so the finally block can
            // disconnect the server.
            ServerConnection connection = CustomActionHelper.GetConnectionInfo(serverName,
            username,
            password,
            authenticationMode);

            Server server = new Server(connection);
            try
            {
                server.ConnectionContext.Connect();

                // The Databases indexer yields null for an unknown name, which the check below
                // turns into Failure.
                Microsoft.SqlServer.Management.Smo.Database database = server.Databases[catalog];

                if (database != null)
                {
                    // An empty result or a ScriptVersion that is not an int makes the next line
                    // throw, which the catch turns into Failure.
                    System.Data.DataSet scriptversionSet = database.ExecuteWithResults("SELECT ScriptVersion FROM DatabaseInfo");

                    // Only the first row is read: a ScriptVersion of 23 gives Yes, 22 or lower
                    // gives No.
                    string passed = (int)scriptversionSet.Tables[0].Rows[0][0] > 22 ? "Yes" : "No";
					
					// A failed check copies the text held in GQ_InvalidLorbeLiaDb into gq_error. A
					// passing database leaves gq_error as it was.
					if(passed == "No")
						session["gq_error"] = session["GQ_InvalidLorbeLiaDb"];

                    // gq_qpdbvalid is written whenever the named database exists and its version
                    // could be read.
                    session["gq_qpdbvalid"] = passed;
                }
                else
                {
                    record.SetString(1, string.Format(@"ValidateBacchusDatabaseForAuditLog: There is no LorbeLia database on {0}", serverName));
                    session.Message(InstallMessage.Error, record);
                    return ActionResult.Failure;
                }
            }
            catch (Exception exc)
            {
                record.SetString(1, string.Format(@"ValidateBacchusDatabaseForAuditLog: Exception occurred, message: {0}", exc.Message));
                session.Message(InstallMessage.Error, record);
                return ActionResult.Failure;
            }
            finally
            {
                // Disconnect also runs when the method returns Failure from inside the try.
                server.ConnectionContext.Disconnect();
            }

            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult ValidateAuditSqlServer(Session session)
        {
            Record record = new Record(1);
            string result = string.Empty;

            string username;
            string password;
            string serverName;
            string authenticationMode;
            string catalog;
            string appUser;

            // Audit settings, each falling back to the main database setting when its own property
            // is empty.
            CustomActionHelper.GetAuditLogSqlServerInfo(session, out username, out password, out serverName, out authenticationMode, out catalog, out appUser);
            // Set on every run, so later steps can see whether the audit server name resolved to
            // empty.
            session["gq_servernameempty"] = (serverName == string.Empty) ? @"Yes" : @"No";

            if (serverName == string.Empty)
            {
                record.SetString(1, @"ValidateAuditSqlServer: The user has failed to correctly specify a SQL server to install the audit log database against");
                session.Message(InstallMessage.Error, record);
                // Even with no server the action returns Success; the missing server shows only in
                // the log and in gq_servernameempty.
                return ActionResult.Success;
            }

            ServerConnection connection = CustomActionHelper.GetConnectionInfo(serverName,
            username,
            password,
            authenticationMode);

            Server server = new Server(connection);

            try
            {
                // Stores the server's login mode; when it is not mixed, the text of GQ_NoSqlMode
                // becomes the pending dialog message.
                session["GQ_SQLMixedMode"] = (server.Settings.LoginMode == ServerLoginMode.Mixed) ? @"Yes" : @"No";
                if (session["GQ_SQLMixedMode"] == "No")
                {
                    result = session["GQ_NoSqlMode"];
                }

                server.ConnectionContext.Connect();

                // GQ_DBExists is only set to Yes here; an existing database replaces any pending
                // message with its own, prefix stripped, so one dialog shows one finding.
                if (CustomActionHelper.LorbeLiaDataBaseExists(server, catalog))
                {
                    session["GQ_DBExists"] = @"Yes";
                    result = string.Format(@"ValidateAuditSqlServer: A database with the name {0} already exists on the chosen server", catalog);
                    record.SetString(1, result);
                    session.Message(InstallMessage.Info, record);
                    result = result.Replace("ValidateAuditSqlServer: ", string.Empty);
                }

                // An existing login is logged and flagged in GQ_APPUSEREXISTS but never shown in
                // the dialog.
                if (CustomActionHelper.AppUserExists(server, appUser))
                {
                    record.SetString(1, string.Format(@"ValidateAuditSqlServer: A login with the name {0} already exits on the chosen server", appUser));
                    session.Message(InstallMessage.Info, record);
                    session["GQ_APPUSEREXISTS"] = "Yes";
                }
            }
            catch (Exception e)
            {
                record.SetString(1, string.Format(@"ValidateAuditSqlServer: Exception occurred, message: {0}", e.Message));
                session.Message(InstallMessage.Error, record);
                // An exception replaces any pending message with its own text instead of failing
                // the action.
                result = e.Message;
            }
            finally
            {
                // Disconnect runs on every path.
                server.ConnectionContext.Disconnect();
            }

            // Display a message to the UI
            if (result != string.Empty)
            {
                // The dialog appears only when some step left a message; a mixed-mode server with
                // no existing database and no error shows nothing.
                MessageBox.Show(result, @"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Every path past the server-name check returns Success, so outcomes reach the
            // installer only through session properties and the dialog.
            return ActionResult.Success;
        }
        #endregion
    }
}
