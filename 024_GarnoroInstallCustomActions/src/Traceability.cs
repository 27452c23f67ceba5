/*
 * Custom actions that check SQL Server state for the audit log feature and leave their findings in
 * session properties for the installer UI and conditions. ValidateBacchusDatabaseForAuditLog uses
 * the main database settings and checks the script version of the existing database, while
 * ValidateAuditSqlServer uses the audit settings from GetAuditLogSqlServerInfo, which fall back to
 * the main ones field by field. Both build a ServerConnection with
 * CustomActionHelper.GetConnectionInfo and disconnect in a finally block.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

namespace Garnoro.Install.CustomActions
{
    public class Traceability
    {
        /// <summary>
        /// Validates that the database present is of a version recent enough for the audit log.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult ValidateBacchusDatabaseForAuditLog(Session session)
        {
            Record message = new Record(1);
            string username, password, serverName, authenticationMode, catalog, appUser;
            string message1 = string.Empty;

            // Connection settings come from the main database properties, not the audit ones.
            CustomActionHelper.GetBacchusSqlServerInfo(session, out username, out password, out serverName, out authenticationMode, out catalog, out appUser);

            Microsoft.SqlServer.Management.Common.ServerConnection connection = CustomActionHelper.GetConnectionInfo(serverName, username, password, authenticationMode);
            Microsoft.SqlServer.Management.Smo.Server server = new Microsoft.SqlServer.Management.Smo.Server(connection);

            try
            {
                server.ConnectionContext.Connect();

                // The Databases indexer returns null for a name not on the server, which the else
                // branch reports as a failure.
                Microsoft.SqlServer.Management.Smo.Database database = server.Databases[catalog];

                if (database != null)
                {
                    DataSet data = database.ExecuteWithResults("SELECT ScriptVersion FROM DatabaseInfo");
                    // The first column of the first row is cast to int, so ScriptVersion must hold
                    // an integer. Example: 23 gives Yes, while 22 or less gives No. An empty
                    // result throws and is handled by the catch as a failure.
                    string result = ((int)data.Tables[0].Rows[0][0] > 22) ? "Yes" : "No";

                    // On No, gq_error receives the text held in GQ_InvalidLorbeLiaDb and the
                    // action still succeeds; gq_qpdbvalid carries the verdict.
                    if (result == "No")
                        session["gq_error"] = session["GQ_InvalidLorbeLiaDb"];

                    session["gq_qpdbvalid"] = result;
                }
                else
                {
                    message.SetString(1, string.Format("ValidateBacchusDatabaseForAuditLog: There is no LorbeLia database on {0}", serverName));
                    session.Message(InstallMessage.Error, message);
                    return ActionResult.Failure;
                }
            }
            catch (Exception e)
            {
                message.SetString(1, string.Format("ValidateBacchusDatabaseForAuditLog: Exception occurred, message: {0}", e.Message));
                session.Message(InstallMessage.Error, message);
                return ActionResult.Failure;
            }
            finally
            {
                // Runs on every exit, including the returns inside the try and catch, so the
                // non-pooled connection is closed on each path.
                server.ConnectionContext.Disconnect();
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Validates the user has correctly specificed a SQL Server.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult ValidateAuditSqlServer(Session session)
        {
            Record message = new Record(1);
            string username, password, serverName, authenticationMode, catalog, appUser;
            string message1 = string.Empty;

            // Each audit setting that is empty falls back to the main database value.
            CustomActionHelper.GetAuditLogSqlServerInfo(session, out username, out password, out serverName, out authenticationMode, out catalog, out appUser);

            // Written before the check so the UI can react to a blank server even though the
            // action returns Success.
            session["gq_servernameempty"] = (serverName == string.Empty) ? "Yes" : "No";

            if (serverName == string.Empty)
            {
                message.SetString(1, "ValidateAuditSqlServer: The user has failed to correctly specify a SQL server to install the audit log database against");
                session.Message(InstallMessage.Error, message);
                // A missing server name is logged as an error but still returns Success, leaving
                // gq_servernameempty to signal the problem.
                return ActionResult.Success;
            }

            ServerConnection connection = CustomActionHelper.GetConnectionInfo(serverName, username, password, authenticationMode);
            Microsoft.SqlServer.Management.Smo.Server server = new Microsoft.SqlServer.Management.Smo.Server(connection);

            try
            {
                // This reads server settings before the explicit Connect below, so SMO has to reach
                // the server here, inside the try block.
                session["GQ_SQLMixedMode"] = (server.Settings.LoginMode == ServerLoginMode.Mixed) ? "Yes" : "No";

                // message1 holds at most one warning for the box at the end; later assignments
                // replace earlier ones, so an existing-database message or an exception text wins
                // over the mixed-mode text taken from GQ_NoSqlMode.
                if (session["GQ_SQLMixedMode"] == "No")
                    message1 = session["GQ_NoSqlMode"];

                server.ConnectionContext.Connect();

                if (CustomActionHelper.LorbeLiaDataBaseExists(server, catalog))
                {
                    // Here an existing database sets GQ_DBExists to Yes and becomes the warning
                    // shown to the user, with the method-name prefix removed.
                    session["GQ_DBExists"] = "Yes";
                    message1 = string.Format("ValidateAuditSqlServer: A database with the name {0} already exists on the chosen server", catalog);
                    message.SetString(1, message1);
                    session.Message(InstallMessage.Info, message);
                    message1 = message1.Replace("ValidateAuditSqlServer: ", string.Empty);
                }

                // An existing login is only logged and flagged in GQ_APPUSEREXISTS; it does not
                // produce a message box.
                if (CustomActionHelper.AppUserExists(server, appUser))
                {
                    message.SetString(1, string.Format("ValidateAuditSqlServer: A login with the name {0} already exits on the chosen server", appUser));
                    session.Message(InstallMessage.Info, message);
                    session["GQ_APPUSEREXISTS"] = "Yes";
                }
            }
            catch (Exception e)
            {
                message.SetString(1, string.Format("ValidateAuditSqlServer: Exception occurred, message: {0}", e.Message));
                session.Message(InstallMessage.Error, message);
                // The exception text becomes the warning shown below instead of failing the
                // action.
                message1 = e.Message;
            }
            finally
            {
                server.ConnectionContext.Disconnect();
            }

            // At most one message box appears, and only when a step above left a warning in
            // message1.
            if (message1 != string.Empty)
                MessageBox.Show(message1, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            // Every outcome that reaches here returns Success; the properties set above and the
            // warning box carry the result.
            return ActionResult.Success;
        }
    }
}
