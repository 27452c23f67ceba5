/*
 * Windows Installer custom actions that check the server and login entries, switch an IIS
 * application pool to 32-bit mode, and write the server, port and login into the installed
 * Web.config. Deferred actions can read only the CustomActionData property. So each immediate
 * AfterInstallFiles action packs its properties into a property named after its deferred partner,
 * and that deferred action unpacks them by index and calls ConfigureDefaultWebConfig. On a major
 * upgrade, BeforeRemoveExistingProductsOnMajorUpgrade_ImmediateExecution first reads the old
 * Web.config back into the GQ_ properties so the later packing step picks them up. After writing
 * the new config, the deferred upgrade action deletes the old install folder.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Xml;
using IOPath = System.IO.Path;
// We need these lines to use custom action data and write to the log.
using Microsoft.Deployment.WindowsInstaller;

namespace Garnoro.Install.CustomActions.WebServices
{
    public class WebServices
    {
        /// <summary>
        /// Sets GQ_SERVEROK to "Yes" only when GQ_APPSERVER has text, and otherwise shows an error
        /// box without touching GQ_SERVEROK; it returns Success either way, so GQ_SERVEROK is the
        /// only result it leaves.
        /// </summary>
        [CustomAction]
        public static ActionResult ValidateServer(Session session)
        {
                if (session["GQ_APPSERVER"].Length > 0)
                    session["GQ_SERVEROK"] = "Yes";
                else
                    MessageBox.Show("Please enter a server name to continue", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return ActionResult.Success;
            
        }
        /// <summary>
        /// Shows a message when either the username or the password property is empty; it sets no
        /// property and returns Success in every case.
        /// </summary>
        [CustomAction]
        public static ActionResult ValidateLorbeLiaUser(Session session)
        {
            Record record1 = new Record(1);
  
            string UserName, PassWord;
            UserName = session["GQ_QPULSEUSERNAME"];
            PassWord = session["GQ_QPULSEPASSWORD"];
            // An undefined installer property reads as an empty string, so an unset username or
            // password also takes this branch.
            if (UserName.Length == 0 || PassWord.Length == 0)
            {
                MessageBox.Show("Please supply both a username and password for a valid Q-Pulse login.");
            }
            return ActionResult.Success;
        }
        /// <summary>
        /// Runs appcmd.exe from the system inetsrv folder to set enable32BitAppOnWin64 on the pool
        /// named in GQ_APPPOOLNAME, and blocks until the process ends.
        /// </summary>
        [CustomAction]
        public static ActionResult Enable32BitAppsOnAppPool(Session session)
        {

            Record record1 = new Record(1);

            string appPoolName;
            appPoolName = session["GQ_APPPOOLNAME"];
            Process p = new Process();
            p.StartInfo.FileName = System.Environment.SystemDirectory + @"\inetsrv\appcmd.exe"; ;
            // Quote characters are removed from the pool name so it stays inside the one quoted
            // argument, e.g. My"Pool becomes "MyPool".
            p.StartInfo.Arguments = @"set apppool """ + appPoolName.Replace("\"", string.Empty) + @""" /enable32BitAppOnWin64:true";
            p.Start();
            p.WaitForExit();
            return ActionResult.Success;
        }

        /// <summary>
        /// Runs in the immediate sequence on a fresh install and hands the settings to the deferred
        /// action, which cannot read these properties itself.
        /// </summary>
        [CustomAction]
        public static ActionResult AfterInstallFilesOnInstall_ImmediateExecution(Session session)
        {
            Record record1 = new Record(1);
            record1.SetString(1, "AfterInstallFilesOnInstall_ImmediateExecution: ");
            session.Message(InstallMessage.Progress, record1);

            // The array position becomes the key: INSTALLDIR is "0", server "1", port "2", user
            // "3", password "4".
            string[] settings = {
                session["INSTALLDIR"],
                session["GQ_APPSERVER"],
                session["GQ_SERVERPORT"],
				session["GQ_QPULSEUSERNAME"],
				session["GQ_QPULSEPASSWORD"]
            };
            CustomActionData SettingData = new CustomActionData();
            for (int i = 0; i < settings.Length; i++)
                SettingData[i.ToString()] = settings[i];
            // The installer passes a property whose name matches a deferred action to that action
            // as its CustomActionData, so this name must equal the deferred action's name exactly.
            session["AfterInstallFilesOnInstall_DeferredExecution"] = SettingData.ToString();

            return ActionResult.Success;
        }
        // CustomAction="AfterInstallFilesOnInstall_DeferredExecution"
        [CustomAction]
        public static ActionResult AfterInstallFilesOnInstall_DeferredExecution(Session session)
        {
            Record record1 = new Record(1);
            record1.SetString(1, "AfterInstallFilesOnInstall_DeferredExecution: ");
            session.Message(InstallMessage.Progress, record1);

            string customActionDataString = session["CustomActionData"];
            // The order here must match the order in AfterInstallFilesOnInstall_ImmediateExecution:
            // path, server, port, user, password. Semicolons inside values are escaped by
            // CustomActionData, so they do not shift later fields.
            CustomActionData data = new CustomActionData(customActionDataString);
            string[] settings = { data["0"], data["1"], data["2"], data["3"], data["4"] };
            string installPath = settings[0];
            string appServer = settings[1];
            string serverPort = settings[2];
			string userName = settings[3];
			string passWord = settings[4];

            // The port is not checked here; an empty port still yields a ServiceEndpoint of
            // "server:".
            ConfigureDefaultWebConfig(session, installPath, appServer, serverPort, userName, passWord);

            return ActionResult.Success;
        }

        /// <summary>
        /// Only posts a progress message and returns Success.
        /// </summary>
        [CustomAction]
        public static ActionResult BeforePatchFiles_ImmediateExecution(Session session)
        {

            Record record1 = new Record(1);
            record1.SetString(1, "BeforePatchFiles_ImmediateExecution: ");
            session.Message(InstallMessage.Progress, record1);

            return ActionResult.Success;
        }



        [CustomAction]
        public static ActionResult AfterPatchFiles_ImmediateExecution(Session session)
        {
            Record record1 = new Record(1);
            record1.SetString(1, "AfterPatchFiles_ImmediateExecution: ");
            session.Message(InstallMessage.Progress, record1);


            return ActionResult.Success;
        }

        /// <summary>
        /// Only posts a progress message and returns Success.
        /// </summary>
        [CustomAction]
        public static ActionResult AfterPatchFiles_DeferredExecution(Session session)
        {
            Record record1 = new Record(1);
            record1.SetString(1, "AfterPatchFiles_DeferredExecution: ");
            session.Message(InstallMessage.Progress, record1);

            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult BeforeRemoveExistingProductsOnMajorUpgrade_ImmediateExecution(Session session)
        {
            Record record1 = new Record(1);
            record1.SetString(1, "BeforeRemoveExistingProductsOnMajorUpgrade_ImmediateExecution: ");
            session.Message(InstallMessage.Progress, record1);

            // retrieve all keys and settings which was installed before
            string previousInstallPath = session["PREVINSTALLDIR"];

            XmlDocument doc = new XmlDocument();
            // Loads the previous Web.config from PREVINSTALLDIR; if that file is missing or not
            // valid XML, Load throws and the action fails.
            doc.Load(IOPath.Combine(previousInstallPath, "Web.config"));

            string endPointConfig = GetAppSetting(doc, "ServiceEndpoint");
            // A stored value of "appsrv:8080" gives server "appsrv" and port "8080". A value
            // without a colon, including the empty string for a missing key, gives a single
            // element, so reading index 1 throws.
            string[] lorbelia = endPointConfig.Split(':');
            session["GQ_APPSERVER"] = lorbelia[0];
            session["GQ_SERVERPORT"] = lorbelia[1];
            session["GQ_QPULSEUSERNAME"] = GetAppSetting(doc, "SystemUser");
            session["GQ_QPULSEPASSWORD"] = GetAppSetting(doc, "SystemPW");


            return ActionResult.Success;
        }


        [CustomAction]
        public static ActionResult AfterInstallFilesOnMajorUpgrade_ImmediateExecution(Session session)
        {
            Record record1 = new Record(1);
            record1.SetString(1, "AfterInstallFilesOnMajorUpgrade_ImmediateExecution: ");
            session.Message(InstallMessage.Progress, record1);

            // PREVINSTALLDIR sits at index 3 here, which moves the user and password to keys "4"
            // and "5" in the deferred upgrade action.
            string[] settings = {
                session["INSTALLDIR"],
                session["GQ_APPSERVER"],
                session["GQ_SERVERPORT"],
                session["PREVINSTALLDIR"],
                session["GQ_QPULSEUSERNAME"],
                session["GQ_QPULSEPASSWORD"]
            };

            CustomActionData SettingData = new CustomActionData();
            for (int i = 0; i < settings.Length; i++)
                SettingData[i.ToString()] = settings[i];
            // The property is named after the deferred upgrade action so the installer hands it
            // over as that action's CustomActionData.
            session["AfterInstallFilesOnMajorUpgrade_DeferredExecution"] = SettingData.ToString();

            return ActionResult.Success;
        }
        [CustomAction]
        public static ActionResult AfterInstallFilesOnMajorUpgrade_DeferredExecution(Session session)
        {
            Record record1 = new Record(1);
            record1.SetString(1, "AfterInstallFilesOnMajorUpgrade_DeferredExecution: ");
            session.Message(InstallMessage.Progress, record1);


            string customActionDataString = session["CustomActionData"];
            // This layout has six fields with the previous install path fourth, unlike the
            // five-field fresh-install layout, so the indexes differ from the other deferred
            // action. Semicolons inside values are escaped by CustomActionData.
            CustomActionData data = new CustomActionData(customActionDataString);
            string[] settings = { data["0"], data["1"], data["2"], data["3"], data["4"], data["5"] };
            string installPath = settings[0];
            string appServer = settings[1];
            string serverPort = settings[2];
            string previousInstallPath = settings[3];
            string userName = settings[4];
            string passWord = settings[5];

            ConfigureDefaultWebConfig(session, installPath, appServer, serverPort,userName, passWord);

            // Clean up old install folder.
            if (String.Compare(NormalizeDir(previousInstallPath), NormalizeDir(installPath), StringComparison.OrdinalIgnoreCase) != 0)
            {
                // The folder is deleted only when the two normalized paths differ ignoring case,
                // e.g. "C:\App\" and "c:\app" count as equal and nothing is deleted. The delete is
                // recursive and removes everything still in the old folder.
                if (System.IO.Directory.Exists(previousInstallPath))
                    System.IO.Directory.Delete(previousInstallPath, true);
            }
            return ActionResult.Success;
        }

        /// <summary>
        /// Returns an empty string for null or empty input. Otherwise it returns the absolute path
        /// with trailing separators trimmed, so "C:\App\" becomes "C:\App".
        /// </summary>
        private static string NormalizeDir(string path)
        {
            if (String.IsNullOrEmpty(path))
                return string.Empty;
            return IOPath.GetFullPath(path).TrimEnd(IOPath.DirectorySeparatorChar, IOPath.AltDirectorySeparatorChar);
        }

        /// <summary>
        /// Returns the value attribute of the first add element with this key under any appSettings
        /// element, or an empty string when there is none; an add without a value attribute makes
        /// Attributes["value"] null and the read throws.
        /// </summary>
        private static string GetAppSetting(XmlDocument doc, string appSettingName)
        {
            XmlNode node = doc.SelectSingleNode(String.Format("//appSettings/add[@key='{0}']", appSettingName));
            if (node != null)
            {
                return node.Attributes["value"].Value;
            }
            else
            {

                return string.Empty;
            }
        }

        /// <summary>
        /// Updates the value of an existing add element, or creates one under the first appSettings
        /// element found, adding the appSettings element at document level if none exists.
        /// </summary>
        private static void SetAppSetting(XmlDocument doc, string appSettingName, string value)
        {
            XmlNode node = doc.SelectSingleNode(String.Format("//appSettings/add[@key='{0}']", appSettingName));
            if (node == null)
            {
                // create the appSettings element if not found
                XmlElement appSettingsElement = (XmlElement)doc.SelectSingleNode("//appSettings");
                if (appSettingsElement == null)
                {
                    appSettingsElement = doc.CreateElement("appSettings");
                    doc.AppendChild(appSettingsElement);
                }

                // create the appSetting if not found
                node = doc.CreateElement("add");
                XmlAttribute newAttribute = doc.CreateAttribute("key");
                newAttribute.Value = appSettingName;
                node.Attributes.Append(newAttribute);
                newAttribute = doc.CreateAttribute("value");
                // The value attribute is created empty here and filled by the shared assignment
                // below, so new and existing nodes take the same final step.
                node.Attributes.Append(newAttribute);
                appSettingsElement.AppendChild(node);
            }
            node.Attributes["value"].Value = value;
        }

        /// <summary>
        /// Removes the first client endpoint with this name if present; an XPathException from the
        /// lookup is swallowed, leaving the document unchanged.
        /// </summary>
        private static void DeleteClientEndpoint(XmlDocument doc, string endpointName)
        {
            try
            {
                XmlNode node = doc.SelectSingleNode(String.Format("//system.serviceModel/client/endpoint[@name='{0}']", endpointName));
                if (node != null)
                {
                    node.ParentNode.RemoveChild(node);
                }
            }
            catch (System.Xml.XPath.XPathException)
            {
            }
        }

        /// <summary>
        /// Finds the client endpoint by name anywhere in the document or builds
        /// system.serviceModel/client/endpoint for it, then writes each attribute only when its
        /// argument is not blank, so blank arguments keep the values already in the file.
        /// </summary>
        private static void SetClientEndpoint(XmlDocument doc, string endpointName, string address, string binding, string bindingConfig, string contract)
        {
            XmlAttribute attr;

            XmlNode node = doc.SelectSingleNode(String.Format("//system.serviceModel/client/endpoint[@name='{0}']", endpointName));
            if (node == null)
            {
                // create the parent elements if not found
                XmlElement serviceModelElement = (XmlElement)doc.SelectSingleNode("//system.serviceModel");
                if (serviceModelElement == null)
                {
                    serviceModelElement = doc.CreateElement("system.serviceModel");
                    doc.AppendChild(serviceModelElement);
                }

                // The client element is looked up only as a direct child of the first
                // system.serviceModel element, while the endpoint search above matches at any
                // depth.
                XmlElement clientElement = (XmlElement)serviceModelElement.SelectSingleNode("client");
                if (clientElement == null)
                {
                    clientElement = doc.CreateElement("client");
                    serviceModelElement.AppendChild(clientElement);
                }

                // create the endpoint if not found
                node = doc.CreateElement("endpoint");
                attr = doc.CreateAttribute("name");
                attr.Value = endpointName;
                node.Attributes.Append(attr);
                clientElement.AppendChild(node);
            }

            if (!String.IsNullOrWhiteSpace(address))
            {
                attr = node.Attributes["address"];
                if (attr == null)
                {
                    attr = doc.CreateAttribute("address");
                    node.Attributes.Append(attr);
                }
                node.Attributes["address"].Value = address;
            }

            if (!String.IsNullOrWhiteSpace(binding))
            {
                attr = node.Attributes["binding"];
                if (attr == null)
                {
                    attr = doc.CreateAttribute("binding");
                    node.Attributes.Append(attr);
                }
                node.Attributes["binding"].Value = binding;
            }

            if (!String.IsNullOrWhiteSpace(bindingConfig))
            {
                attr = node.Attributes["bindingConfig"];
                if (attr == null)
                {
                    attr = doc.CreateAttribute("bindingConfig");
                    node.Attributes.Append(attr);
                }
                node.Attributes["bindingConfig"].Value = bindingConfig;
            }

            if (!String.IsNullOrWhiteSpace(contract))
            {
                attr = node.Attributes["contract"];
                if (attr == null)
                {
                    attr = doc.CreateAttribute("contract");
                    node.Attributes.Append(attr);
                }
                node.Attributes["contract"].Value = contract;
            }
        }

        /// <summary>
        /// Loads Web.config from the install folder, writes the endpoint, login and two client
        /// endpoint addresses into it, and saves it over the same file. Any exception before Save
        /// leaves the file as it was.
        /// </summary>
        private static void ConfigureDefaultWebConfig(Session session, string installDir, string server, string port, string user, string password)
        {

            Record record1 = new Record(1);
            record1.SetString(1, "ConfigureDefaultWebConfig: Configuring config values");
            session.Message(InstallMessage.Progress, record1);

            XmlDocument doc = new XmlDocument();
            string webConfig = IOPath.Combine(installDir, "Web.config");
            doc.Load(webConfig);

            // With server "appsrv" and port "8080" this gives "appsrv:8080", the same form
            // BeforeRemoveExistingProductsOnMajorUpgrade_ImmediateExecution splits on ':' when
            // reading it back.
            string serviceEndpoint = String.Format("{0}:{1}", server, port);

            SetAppSetting(doc, "ServiceEndpoint", serviceEndpoint);
            SetAppSetting(doc, "MessageServiceEndPoint", serviceEndpoint);
            SetAppSetting(doc, "SystemUser", user);
            SetAppSetting(doc, "SystemPW", password);

            SetClientEndpoint(doc, "XpoDataService", String.Format("http://{0}/LorbeLia/XpoDataService.svc", server), String.Empty, String.Empty, String.Empty);
            SetClientEndpoint(doc, "LorbeLiaOfficePluginService", String.Format("http://{0}/LorbeLia/LorbeLiaOfficePluginService.svc", server), String.Empty, String.Empty, String.Empty);

            doc.Save(webConfig);
        }
    }
}
