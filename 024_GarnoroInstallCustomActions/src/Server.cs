/*
 * Installer custom actions that inspect the local machine and a chosen SQL Server, recording what
 * they find in session properties for later dialogs and conditions. The SQL actions read settings
 * through CustomActionHelper.GetBacchusSqlServerInfo, build a ServerConnection with
 * GetConnectionInfo, connect with SMO and then query databases, logins, login mode or version.
 * Progress and errors go to the installer log through a one-field Record; expected conditions such
 * as an existing database are logged and stored in a property while the action still succeeds,
 * whereas exceptions return Failure. Other actions probe the SMO assemblies, the web publishing
 * service and the IIS registry key.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ServiceProcess;
using Microsoft.Win32;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using SmoProxy;

namespace Garnoro.Install.CustomActions
{
    public class Server
    {
        /// <summary>
        /// Servers with this major version or lower count as SQL Server 2000 or earlier in
        /// GetIsSQLServer2000Selected.
        /// </summary>
        private const int CSqlServer2000MajorVersion = 8;
        private const string CIISErrorMessage = "IsIISServiceRunning: Warning, the World Wide Web Publishing service isn't currently running. Q-Pulse requires that this service is running. Please start the service in the services console, which is available from administrative tools.";

        /// <summary>
        /// Determines if SQL Smo dlls are already installed.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult IsSqlSmoInstalled(Session session)
        {
            try
            {
                // Only whether this call throws matters; its return value is not used.
                SmoProxy.SmoProxy.SmoIsInstalled();
            }
            catch (Exception)
            {
                // The property is only ever set to No here; when the call succeeds it keeps
                // whatever value it already had.
                session["GQ_SQLDMOINSTALLED"] = "No";
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Populates a combo box with a list of available SQL Servers.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult PopulateSqlServerComboBox(Session session)
        {
            // Opens the standard ComboBox table so temporary rows can be added for the server
            // selection control.
            using (Microsoft.Deployment.WindowsInstaller.View view = session.Database.OpenView("SELECT * FROM ComboBox", null))
            {
                try
                {
                    // The view has to be executed before InsertTemporary can add rows through it.
                    view.Execute();
                    string serverName = string.Empty;
                    // Passing true limits the enumeration to instances on the local machine.
                    DataTable servers = SmoApplication.EnumAvailableSqlServers(true);

                    for (int i = 0; i < servers.Rows.Count; i++)
                    {
                        // The four fields follow the ComboBox columns: the property the control
                        // sets, the display order, the stored value and the shown text. Value and
                        // text are both the server name and the row index gives the order, so the
                        // first server found gets order 0.
                        using (Record record = new Record(4))
                        {
                            DataRow row = servers.Rows[i];
                            serverName = (string)row["Name"];

                            record.SetString(1, "IS_SQLSERVER_SERVER");
                            record.SetInteger(2, i);
                            record.SetString(3, serverName);
                            record.SetString(4, serverName);

                            // Temporary rows exist only for this installer session and are not
                            // written to the package.
                            view.InsertTemporary(record);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including one from the enumeration, is shown as an error and
                    // fails the action; rows already inserted stay in the list.
                    using (Record msg = new Record(1))
                    {
                        msg.SetString(1, ex.Message);
                        session.Message(InstallMessage.Error, msg);
                    }

                    return ActionResult.Failure;
                }
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Checks to see if a MSSQL instance exist.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult CheckForExistingSqlServerInstance(Session session)
        {
            // One record is reused for every log line this action writes.
            Record msg = new Record(1);
            try
            {
                string instanceName = string.Empty;
                string instanceNameToInstall = session["GQ_INSTANCENAME"];
                // Local instances only, as in PopulateSqlServerComboBox.
                DataTable servers = SmoApplication.EnumAvailableSqlServers(true);

                msg.SetString(1, string.Format("CheckForExistingSqlServerInstance: Instance count {0}", servers.Rows.Count));
                session.Message(InstallMessage.Info, msg);

                foreach (DataRow row in servers.Rows)
                {
                    // Convert.ToString turns a database null in the Instance column into an empty
                    // string instead of throwing.
                    instanceName = Convert.ToString(row["Instance"]);
                    msg.SetString(1, string.Format("CheckForExistingSqlServerInstance: Found instance named {0}", instanceName));
                    session.Message(InstallMessage.Info, msg);

                    // Names match case-insensitively, so an existing SQLEXPRESS instance matches a
                    // GQ_INSTANCENAME of SqlExpress.
                    if (instanceName.ToLower() == instanceNameToInstall.ToLower())
                    {
                        msg.SetString(1, string.Format("CheckForExistingSqlServerInstance: This instance has the same name specified by the GQ_INSTANCENAME property, therefore we won't attempt to Install a SQL Express instance"));
                        session.Message(InstallMessage.Info, msg);
                        // Marks the instance as present and stops at the first match; with no
                        // match GQ_MSDEINSTALLED is left untouched.
                        session["GQ_MSDEINSTALLED"] = "Yes";
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                msg.SetString(1, string.Format("CheckForExistingSqlServerInstance: Exception occurred, message: {0}", ex.Message));
                session.Message(InstallMessage.Error, msg);
                return ActionResult.Failure;
            }

            msg.SetString(1, "CheckForExistingSqlServerInstance: Custom action completed successfully.");
            session.Message(InstallMessage.Info, msg);
            msg.Close();

            return ActionResult.Success;
        }

        /// <summary>
        /// Validates the user has correctly specificed a SQL Server.  This is specially for when SQL Server
        /// is selected and we want to ensure that the user is not overwriting an existing database.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult ValidateSqlServer(Session session)
        {
            Record message = new Record(1);
            string username, password, serverName, authenticationMode, catalog, appUser;
            string message1 = string.Empty;

            CustomActionHelper.GetBacchusSqlServerInfo(session, out username, out password, out serverName, out authenticationMode, out catalog, out appUser);

            // An empty server name fails the action before any connection is attempted.
            if (serverName != string.Empty)
            {
                message.SetString(1, string.Format("The user has selected a server on {0} to install the Q-Pulse database.", serverName));
                session.Message(InstallMessage.Info, message);
            }
            else
            {
                message.SetString(1, "ValidateSqlServer: The user has failed to correctly select a SQL Server instance.");
                session.Message(InstallMessage.Error, message);
                return ActionResult.Failure;
            }

            try
            {
                ServerConnection connection = CustomActionHelper.GetConnectionInfo(serverName, username, password, authenticationMode);
                Microsoft.SqlServer.Management.Smo.Server server = new Microsoft.SqlServer.Management.Smo.Server(connection);
                // Connect throws for an unreachable server or rejected credentials, which the
                // catch below turns into a logged error and Failure.
                server.ConnectionContext.Connect();

                // Yes only when the server accepts both Windows and SQL Server logins.
                session["GQ_SQLMixedMode"] = (server.Settings.LoginMode == ServerLoginMode.Mixed) ? "Yes" : "No";

                // An existing database does not fail the action: it is logged and shown in a
                // message box with the method-name prefix stripped, and the action still returns
                // Success.
                if (CustomActionHelper.LorbeLiaDataBaseExists(server, catalog))
                {
                    message1 = string.Format("ValidateSqlServer: A database with the name {0} already exists on the chosen server", catalog);
                    message.SetString(1, message1);
                    session.Message(InstallMessage.Info, message);
                    System.Windows.Forms.MessageBox.Show(message1.Replace("ValidateSqlServer: ", string.Empty));
                }

                // Checks the server's logins for the name in GQ_QPULSEAPPUSER.
                if (CustomActionHelper.AppUserExists(server, appUser))
                {
                    message1 = string.Format("ValidateSqlServer: A login with the name {0} already exits on the chosen server", appUser);
                    message.SetString(1, message1);
                    session.Message(InstallMessage.Info, message);
                    // Only ever set to Yes here; a missing login leaves the property as it was.
                    session["GQ_APPUSEREXISTS"] = "Yes";
                }
            }
            catch (Exception e)
            {
                message.SetString(1, string.Format("ValidateSqlServer: Error - {0}", e.Message));
                session.Message(InstallMessage.Error, message);
                return ActionResult.Failure;
            }

            message.SetString(1, string.Format("ValidateSqlServer: Completed successfully"));
            session.Message(InstallMessage.Info, message);

            return ActionResult.Success;
        }

        /// <summary>
        /// Validates the user has correctly specificed a SQL Server. This is especially for when SQL Server
        /// is selected and upgrading an exisiting installation.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult ValidateSqlServerToUpgrade(Session session)
        {
            Record message = new Record(1);
            string username, password, serverName, authenticationMode, catalog, appUser;
            string message1 = string.Empty;

            CustomActionHelper.GetBacchusSqlServerInfo(session, out username, out password, out serverName, out authenticationMode, out catalog, out appUser);

            // There is no empty-server check here, so an empty name reaches the connection attempt
            // and any resulting exception fails the action.
            try
            {
                ServerConnection connection = CustomActionHelper.GetConnectionInfo(serverName, username, password, authenticationMode);
                Microsoft.SqlServer.Management.Smo.Server server = new Microsoft.SqlServer.Management.Smo.Server(connection);
                server.ConnectionContext.Connect();

                // For an upgrade the database is expected to exist; GQ_DBExists records the answer
                // either way, and a missing database gives a warning and a message box but not a
                // failure.
                if (CustomActionHelper.LorbeLiaDataBaseExists(server, catalog))
                    session["GQ_DBExists"] = "Yes";
                else
                {
                    message1 = string.Format("ValidateSqlServerToUpgrade: No Q-Pulse database present on the server at {0}", serverName);
                    message.SetString(1, message1);
                    session.Message(InstallMessage.Warning, message);
                    session["GQ_DBExists"] = "No";
                    System.Windows.Forms.MessageBox.Show(message1.Replace("ValidateSqlServerToUpgrade: ", string.Empty));
                }
            }
            catch (Exception e)
            {
                message.SetString(1, string.Format("ValidateSqlServerToUpgrade: Error - {0}", e.Message));
                session.Message(InstallMessage.Error, message);
                return ActionResult.Failure;
            }

            message.SetString(1, string.Format("ValidateSqlServerToUpgrade: Completed successfully"));
            session.Message(InstallMessage.Info, message);

            return ActionResult.Success;
        }

        /// <summary>
        /// Determines if the user has selected a SQL Server 2000 instance as the database platform to install against.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult GetIsSQLServer2000Selected(Session session)
        {
            Record message = new Record(1);
            string username, password, serverName, authenticationMode, catalog, appUser;
            string message1 = string.Empty;

            CustomActionHelper.GetBacchusSqlServerInfo(session, out username, out password, out serverName, out authenticationMode, out catalog, out appUser);

            try
            {
                ServerConnection connection = CustomActionHelper.GetConnectionInfo(serverName, username, password, authenticationMode);
                Microsoft.SqlServer.Management.Smo.Server server = new Microsoft.SqlServer.Management.Smo.Server(connection);
                server.ConnectionContext.Connect();

                // Example: major version 8 sets IsSQLServer2000Selected to Yes, while 9 or later
                // sets it to No.
                if (server.VersionMajor <= CSqlServer2000MajorVersion)
                {
                    session["IsSQLServer2000Selected"] = "Yes";
                    message.SetString(1, "GetIsSQLServer2000Selected: The selected SQL Server is SQL Server 2000 or less");
                    session.Message(InstallMessage.Info, message);
                }
                else
                {
                    session["IsSQLServer2000Selected"] = "No";
                    message.SetString(1, "GetIsSQLServer2000Selected: The selected SQL Server greater than SQL 2000");
                    session.Message(InstallMessage.Info, message);
                }
            }
            catch (Exception e)
            {
                message.SetString(1, string.Format("GetIsSQLServer2000Selected: Error - {0}", e.Message));
                session.Message(InstallMessage.Error, message);
                return ActionResult.Failure;
            }

            message.SetString(1, string.Format("GetIsSQLServer2000Selected: Completed successfully"));
            session.Message(InstallMessage.Info, message);

            return ActionResult.Success;
        }

        /// <summary>
        /// Determines if IIS is running.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult IsIISServiceRunning(Session session)
        {
            Record message = new Record(1);
            // W3SVC is the service name of the World Wide Web Publishing service.
            ServiceController iisAdmin = new ServiceController("W3SVC");
            bool isRunning;
            // Reading Status throws InvalidOperationException when the service is not installed;
            // that case is treated the same as a stopped service.
            try { isRunning = iisAdmin.Status == ServiceControllerStatus.Running; }
            catch (InvalidOperationException) { isRunning = false; }
            if (!isRunning)
            {
                session["IsIISRunning"] = "No";
                // The constant has no format placeholders, so string.Format returns it unchanged.
                message.SetString(1, string.Format(CIISErrorMessage));
                session.Message(InstallMessage.Error, message);
                // A stopped or missing service sets IsIISRunning to No, logs an error and returns
                // NotExecuted rather than Failure.
                return ActionResult.NotExecuted;
            }
            else
            {
                session["IsIISRunning"] = "Yes";
                message.SetString(1, string.Format("IsIISServiceRunning: The IIS Service is running on this machine"));
                session.Message(InstallMessage.Info, message);
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Determines the version of IIS installed and sets the GQ_IISVersion property accordingly.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult DetectIISVersion(Session session)
        {
            // Without IIS the InetStp key is absent and GQ_IISVersion is left unset.
            RegistryKey iisKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp");
            if (iisKey == null)
                return ActionResult.Success;
            // MajorVersion is read as a boxed int, the form a registry DWORD value takes.
            int majorVer = (int)iisKey.GetValue("MajorVersion");
            // Any major version of 7 or higher, for example 10, sets GQ_IISVersion to 7; lower
            // versions leave it unset.
            if (majorVer >= 7)
                session["GQ_IISVersion"] = "7";

            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult SetLorbelia5SiteAppPool(Session session)
        {
            return ActionResult.Success;
        }
    }
}
