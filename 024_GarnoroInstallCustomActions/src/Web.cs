using System.IO;
using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;

namespace Garnoro.Install.CustomActions
{
    public class Web
    {
        /// <summary>
        /// Loads the server and port number from HKLM registry
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult LoadStoredWebServerSettings(Session session)
        {
            Record message = new Record(1);
            // CreateSubKey opens the key, or creates it if missing, so reading settings can create
            // an empty key and needs write access to HKLM.
            RegistryKey gubbinsKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Velnozo Ltd\Q-Pulse 5 Web\5");

            if (gubbinsKey != null)
            {
                // The cast assumes string values; a value stored as another registry type would
                // throw.
                string dataStored = (string)gubbinsKey.GetValue("GQ_APPSERVER");

                if (dataStored != null)
                {
                    session["GQ_APPSERVER"] = dataStored;
                    message.SetString(1, string.Format("GQ_APPSERVER was retrieved from the registry and set to {0}", dataStored));
                    session.Message(InstallMessage.Info, message);
                }

                dataStored = (string)gubbinsKey.GetValue("GQ_SERVERPORT");

                if (dataStored != null)
                {
                    session["GQ_SERVERPORT"] = dataStored;
                    message.SetString(1, string.Format("GQ_SERVERPORT was retrieved from the registry and set to {0}", dataStored));
                    session.Message(InstallMessage.Info, message);
                }
            }

            message.SetString(1, "LoadStoredWebServerSettings completed successfully.");
            session.Message(InstallMessage.Info, message);

            return ActionResult.Success;
        }

        /// <summary>
        /// Validation step to see if the installation can go ahead.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult ValidateServer(Session session)
        {
            // Only a non-empty GQ_APPSERVER sets GQ_SERVEROK; an empty one shows a message and
            // leaves GQ_SERVEROK unchanged. The action returns success in both cases.
            if (session["GQ_APPSERVER"].Length > 0)
                session["GQ_SERVEROK"] = "Yes";
            else
                MessageBox.Show("Please enter a server name to continue", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);

            return ActionResult.Success;
        }

        /// <summary>
        /// Validates the Q-Pulse administrator account has everything specified
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult ValidateLorbeLiaUser(Session session)
        {
            Record message = new Record(1);
            string username = session["GQ_QPULSEUSERNAME"];
            string password = session["GQ_QPULSEPASSWORD"];

            // Only shows a warning; the action returns success and sets no property, whatever the
            // input.
            if ((username.Length == 0) || (password.Length == 0))
                MessageBox.Show("Please supply both a username and password for a valid Q-Pulse login.");

            return ActionResult.Success;
        }

        /// <summary>
        /// Grants ASP event log access to the network service and authenticated users
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult GrantAspEventLog(Session session)
        {
            Record message = new Record(1);
            RegistryKey gubbinsKey = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\Eventlog\Application");

            if (gubbinsKey != null)
            {
                // CustomSD is an SDDL string on the Application event log; each access entry is
                // appended only if missing, so repeated runs add no duplicates.
                string stringStored = (string)gubbinsKey.GetValue("CustomSD", string.Empty);
                if (stringStored.IndexOf("(A;;0x3;;;NS)") == -1) stringStored += "(A;;0x3;;;NS)";
                if (stringStored.IndexOf("(A;;0x3;;;AU)") == -1) stringStored += "(A;;0x3;;;AU)";
                gubbinsKey.SetValue("CustomSD", stringStored);

                message.SetString(1, @"Granted ASP event log access to the network service and authenticated users.");
                session.Message(InstallMessage.Info, message);
            }

            message.SetString(1, "GrantAspEventLog completed successfully.");
            session.Message(InstallMessage.Info, message);

            return ActionResult.Success;
        }

        /// <summary>
        /// Creates a temporary copy of the web.config files
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult BackUpWebConfigs(Session session)
        {
            string installationPath = session["ARPINSTALLLOCATION"];
            // ARPINSTALLLOCATION must end in a path separator, since it is joined by plain
            // concatenation; a Web.config left in the temp folder by an earlier run is overwritten.
            File.Copy(installationPath + "Web.config", Path.GetTempPath() + "Web.config", true);
            return ActionResult.Success;
        }
    }
}
