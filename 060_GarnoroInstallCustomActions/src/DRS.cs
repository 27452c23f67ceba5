using System;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace Garnoro.Install.CustomActions
{
    public class DRS
    {
		/// <summary>
        /// Remove files from a path using a pattern and whether to search subdirectoires
        /// </summary>
        /// <param name="session"></param>
        /// <returns>returns failed on exception</returns>
        [CustomAction]
        public static ActionResult RemoveFiles(Session session)
        {
            String path = session["GQ_REMOVEFILESPATH"];
            String pattern = session["GQ_REMOVEFILESPATTERN"];
            String subdir = session["GQ_REMOVEFILESSEARCHSUBDIR"];

            // A missing folder counts as success, so there is nothing to clean up.
            if (Directory.Exists(path))
            {
                // The flag must be exactly "Yes", case-sensitive; anything else searches only the
                // top folder. A null property throws before the search.
                string[] files = Directory.GetFiles(path, pattern, (subdir.CompareTo("Yes") == 0) ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                foreach (string file in files)
                {
                    try
                    {
                        // Files are deleted one at a time; the first failure stops the loop and
                        // leaves earlier files already gone.
                        File.Delete(file);
                    }
                    catch (Exception)
                    {
                        return ActionResult.Failure;
                    }
                }
            }

            return ActionResult.Success;
        }
        
        #region Install

        /// <summary>
        /// Reads user inputs from session, and passes as a string to deferred CA
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult AfterInstallFilesOnInstall_ImmediateExecution(Session session)
        {
            Record record = new Record(1);
            record.SetString(1, "AfterInstallFilesOnInstall_ImmediateExecution: ");
            session.Message(InstallMessage.Info, record);

            // Pass as a single string because ActionData can only hold effecitively one string
            string[] properties = new string[] { 
                session["INSTALLDIR"], 
                session["GQ_APPSERVER"],
                session["GQ_SERVERPORT"], 
                session["GQ_ANONYMOUSUSER"], 
                session["GQ_ANONYMOUSPASSWORD"],
                session["GQ_DATABASEDISPLAYNAME"]
            };
            string propertiesAsString = string.Join(";", properties.Select(p => Uri.EscapeDataString(p)));

            // The property name equals the deferred action's name, which is how Windows Installer
            // hands this string to that action as CustomActionData; deferred actions cannot read
            // session properties directly.
            session["AfterInstallFilesOnInstall_DeferredExecution"] = propertiesAsString;

            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult AfterInstallFilesOnInstall_DeferredExecution(Session session)
        {
            Record record = new Record(1);
            record.SetString(1, "AfterInstallFilesOnInstall_DeferredExecution: ");
            session.Message(InstallMessage.Info, record);

            // The field order here must match the order joined by
            // AfterInstallFilesOnInstall_ImmediateExecution: dir, server, port, user, password,
            // database. Each value is escaped before joining, so a semicolon inside a value does
            // not shift later fields.
            string[] args = session["CustomActionData"].Split(';').Select(a => Uri.UnescapeDataString(a)).ToArray();
            string installDir = args[0];
            string server = args[1];
            string port = args[2];
            string user = args[3];
            string password = args[4];
            string db = args[5];

            ConfigureDefaultWebConfig(session, installDir, server, port, user, password, db);

            return ActionResult.Success;
        }
        #endregion

        /// <summary>
        /// noop
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult BeforePatchFiles_ImmediateExecution(Session session)
        {
            Record record = new Record(1);
            record.SetString(1, "BeforePatchFiles_ImmediateExecution: ");
            session.Message(InstallMessage.Info, record);

            return ActionResult.Success;
        }

        /// <summary>
        /// noop
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult AfterPatchFiles_ImmediateExecution(Session session)
        {
            Record record = new Record(1);
            record.SetString(1, "AfterPatchFiles_ImmediateExecution: ");
            session.Message(InstallMessage.Info, record);

            return ActionResult.Success;
        }

        /// <summary>
        /// noop
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult AfterPatchFiles_DeferredExecution(Session session)
        {
            Record record = new Record(1);
            record.SetString(1, "AfterPatchFiles_DeferredExecution: ");
            session.Message(InstallMessage.Info, record);

            return ActionResult.Success;
        }
        #region Upgrade

        /// <summary>
        /// Retrieves values from current configuration file prior to removing old product version
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult BeforeRemoveExistingProductsOnMajorUpgrade_ImmediateExecution(Session session)
        {
            Record record = new Record(1);
            record.SetString(1, "BeforeRemoveExistingProductsOnMajorUpgrade_ImmediateExecution: ");
            session.Message(InstallMessage.Info, record);

            // Get the installed product install dir from the session properties, and then retrieve
            // a set of settings which we will reuse. This is done so we store the installer
            // properties in a session which can be accessed by a deferred action later on.
            // As a result, we gather a set of data and perform the entire operation as a deferred
            // custom action.
            string productInstallDir = session["PREVINSTALLDIR"];

            XmlDocument doc = new XmlDocument();
            // No resolver is set, so external DTDs or entities are never fetched while loading.
            doc.XmlResolver = null;
            // Reads the Web.config of the version still installed, so this must run before
            // RemoveExistingProducts takes that folder away.
            doc.Load(Path.Combine(productInstallDir, "Web.config"));

            string endpoint = GetAppSetting(doc, "ServiceEndpoint");
			// Expects "server:port", as written by ConfigureDefaultWebConfig. A missing or empty
			// ServiceEndpoint yields one part, and parts[1] throws. A port after an IPv6-style
			// address with extra colons would be split wrongly; only the first two parts are kept.
			string[] parts = endpoint.Split(':');
			session["GQ_APPSERVER"] = parts[0];
			session["GQ_SERVERPORT"] = parts[1];
            session["GQ_ANONYMOUSUSER"] = GetAppSetting(doc, "AnonymousUser");
            session["GQ_ANONYMOUSPASSWORD"] = GetAppSetting(doc, "AnonymousPassword");
            session["GQ_DATABASEDISPLAYNAME"] = GetAppSetting(doc, "Database");

            return ActionResult.Success;
        }


        /// <summary>
        /// Reads properties from session, and passes as a string to deferred CA
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult AfterInstallFilesOnMajorUpgrade_ImmediateExecution(Session session)
        {
            Record record = new Record(1);
            record.SetString(1, "AfterInstallFilesOnMajorUpgrade_ImmediateExecution: ");
            session.Message(InstallMessage.Info, record);

            // Pass as a single string because ActionData can only hold effecitively one string
            string[] properties = new string[] { 
                session["INSTALLDIR"], 
                session["GQ_APPSERVER"],
                session["GQ_SERVERPORT"],
                session["PREVINSTALLDIR"], 
                session["GQ_ANONYMOUSUSER"], 
                session["GQ_ANONYMOUSPASSWORD"],
                session["GQ_DATABASEDISPLAYNAME"]
            };
            string propertiesAsString = string.Join(";", properties.Select(p => Uri.EscapeDataString(p)));

            // Must equal the deferred action's name so the string arrives there as
            // CustomActionData.
            session["AfterInstallFilesOnMajorUpgrade_DeferredExecution"] = propertiesAsString;

            return ActionResult.Success;
        }

        /// <summary>
        /// Replaces new configuration file with server name, etc.  Also removes old installation folder
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult AfterInstallFilesOnMajorUpgrade_DeferredExecution(Session session)
        {
            Record record = new Record(1);
            record.SetString(1, "AfterInstallFilesOnMajorUpgrade_DeferredExecution: ");
            session.Message(InstallMessage.Info, record);

            // Get the data passed in from ImmediateExecution custom action
            string[] args = session["CustomActionData"].Split(';').Select(a => Uri.UnescapeDataString(a)).ToArray();
            string installDir = args[0];
            string server = args[1];
            string port = args[2];
            string prevInstallDir = args[3];
            string user = args[4];
            string password = args[5];
            string db = args[6];

            // Replaces parameters in new Web.config file with custom settings
            ConfigureDefaultWebConfig(session, installDir, server, port, user, password, db);

            // Delete old installation folder
            if (string.Compare(prevInstallDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), installDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase) != 0
            &&  Directory.Exists(prevInstallDir))
            {
                // Recursive delete; any locked file throws and fails the deferred action.
                Directory.Delete(prevInstallDir, true);
            }

            return ActionResult.Success;
        }
		#endregion
        
        #region Helper Methods
        /// <summary>
        /// Returns <appSettings>/<add> node value attribute given a key attribute
        /// </summary>
        /// <param name="doc">Document to search</param>
        /// <param name="appSettingName">Key attribute to search for</param>
        /// <returns></returns>
        private static string GetAppSetting(XmlDocument doc, string appSettingName)
        {
            // The key is placed inside quotes unescaped; a key holding an apostrophe makes the
            // XPath invalid and throws.
            XmlNode node = doc.SelectSingleNode(string.Format("//appSettings/add[@key='{0}']", appSettingName));
            if (node != null)
                return node.Attributes["value"].Value;
            // A missing key gives an empty string, never null, so callers can split or store it
            // directly.
            return string.Empty;
        }

        /// <summary>
        /// Sets <appSettings>/<add> node value attribute given a key attribute
        /// </summary>
        /// <param name="doc">Document to search</param>
        /// <param name="appSettingName">Key attribute to search for</param>
        /// <param name="value">Value attribute setting</param>
        private static void SetAppSetting(XmlDocument doc, string appSettingName, string value)
        {
            XmlNode node = doc.SelectSingleNode(string.Format("//appSettings/add[@key='{0}']", appSettingName));
            if (node == null)
            {
                XmlElement appSettings = (XmlElement)doc.SelectSingleNode("//appSettings");
                if (appSettings == null)
                {
                    appSettings = doc.CreateElement("appSettings");
                    // Appended to the document itself, not under configuration; this only succeeds
                    // when the document has no root yet, since a second root element throws.
                    doc.AppendChild(appSettings);
                }

                node = doc.CreateElement("add");
                
                XmlAttribute attribute;
                attribute = doc.CreateAttribute("key");
                attribute.Value = appSettingName;
                node.Attributes.Append(attribute);

                attribute = doc.CreateAttribute("value");
                node.Attributes.Append(attribute);

                appSettings.AppendChild(node);
            }
            // Reached both for an existing node and for the new one, which always has an empty
            // value attribute. An existing add without a value attribute throws here.
            node.Attributes["value"].Value = value;
        }

        /// <summary>
        /// Removes <system.serviceModel>/<client>/<endpoint> node if it exists
        /// </summary>
        /// <param name="doc">Document to search</param>
        /// <param name="endpointName">name attribute to search for</param>
        private static void DeleteClientEndpoint(XmlDocument doc, string endpointName)
        {
            try
            {
                // The name is quoted unescaped; an apostrophe in it raises the XPathException
                // swallowed below.
                XmlNode node = doc.SelectSingleNode(string.Format("//system.serviceModel/client/endpoint[@name='{0}']", endpointName));
                if (node != null)
                {
                    node.ParentNode.RemoveChild(node);
                }
            }
            catch (XPathException)
            {
                // Ignore invalid xpath exceptions which might result from an invalid node or attribute name
            }
        }

        /// <summary>
        /// Sets <system.serviceModel>/<client>/<endpoint> node attributes, creating the node if it does not exist
        /// </summary>
        /// <param name="doc">Document to search</param>
        /// <param name="endpointName">name attribute to search for</param>
        /// <param name="address">address attribute setting</param>
        /// <param name="binding">binding attribute setting</param>
        /// <param name="bindingConfig">bindingConfig attribute setting</param>
        /// <param name="contract">contract attribute setting</param>
        private static void SetClientEndpoint(XmlDocument doc, string endpointName, string address, string binding, string bindingConfig, string contract)
        {
            XmlNode endpoint = doc.SelectSingleNode(string.Format("//system.serviceModel/client/endpoint[@name='{0}']", endpointName));
            if (endpoint == null)
            {
                XmlElement systemServiceModel = (XmlElement)doc.SelectSingleNode("//system.serviceModel");
                if (systemServiceModel == null)
                {
                    systemServiceModel = doc.CreateElement("system.serviceModel");
                    // Like appSettings above, appended to the document itself, which throws if a
                    // root element already exists.
                    doc.AppendChild(systemServiceModel);
                }

                // Relative path, so only a client directly under the system.serviceModel found
                // above counts.
                XmlElement client = (XmlElement)systemServiceModel.SelectSingleNode("client");
                if (client == null)
                {
                    client = doc.CreateElement("client");
                    systemServiceModel.AppendChild(client);
                }

                endpoint = doc.CreateElement("endpoint");
                
                XmlAttribute attribute;
                attribute = doc.CreateAttribute("name");
                attribute.Value = endpointName;
                endpoint.Attributes.Append(attribute);

                client.AppendChild(endpoint);
            }

            // Blank or whitespace arguments leave the existing attribute untouched rather than
            // clearing it, so callers pass string.Empty for fields they do not manage.
            if (!string.IsNullOrWhiteSpace(address))
            {
                XmlAttribute attribute;
                attribute = endpoint.Attributes["address"];
                if (attribute == null)
                {
                    attribute = doc.CreateAttribute("address");
                    endpoint.Attributes.Append(attribute);
                }
                endpoint.Attributes["address"].Value = address;
			}

            if (!string.IsNullOrWhiteSpace(binding))
            {
            	XmlAttribute attribute;
            	attribute = endpoint.Attributes["binding"];
            	if (attribute == null)
            	{
            		attribute = doc.CreateAttribute("binding");
            		endpoint.Attributes.Append(attribute);
            	}
            	endpoint.Attributes["binding"].Value = binding;
			}

            if (!string.IsNullOrWhiteSpace(bindingConfig))
            {
            	XmlAttribute attribute;
            	attribute = endpoint.Attributes["bindingConfig"];
            	if (attribute == null)
            	{
            		attribute = doc.CreateAttribute("bindingConfig");
            		endpoint.Attributes.Append(attribute);
            	}
            	endpoint.Attributes["bindingConfig"].Value = bindingConfig;
			}

            if (!string.IsNullOrWhiteSpace(contract))
            {
            	XmlAttribute attribute;
            	attribute = endpoint.Attributes["contract"];
            	if (attribute == null)
            	{
            		attribute = doc.CreateAttribute("contract");
            		endpoint.Attributes.Append(attribute);
            	}
            	endpoint.Attributes["contract"].Value = contract;
			}
        }

        /// <summary>
        /// Configures Web.config file with server, etc. information
        /// </summary>
        /// <param name="session"></param>
        /// <param name="installDir"></param>
        /// <param name="server"></param>
        /// <param name="port"></param>
        /// <param name="user"></param>
        /// <param name="password"></param>
        /// <param name="db"></param>
        private static void ConfigureDefaultWebConfig(Session session, string installDir, string server, string port, string user, string password, string db)
        {
            Record record = new Record(1);
            record.SetString(1, "ConfigureDefaultWebConfig: Configuring config values");
            session.Message(InstallMessage.Info, record);

            XmlDocument doc = new XmlDocument();
            // No resolver is set, so external references in the file are never fetched.
            doc.XmlResolver = null;
            string docPath = Path.Combine(installDir, "Web.config");
            doc.Load(docPath);

            // Written as "server:port", the form split back apart on upgrade.
            string endpoint = string.Format("{0}:{1}", server, port);

            SetAppSetting(doc, "ServiceEndpoint", endpoint);
            SetAppSetting(doc, "AnonymousUser", user);
            SetAppSetting(doc, "AnonymousPassword", password);
            SetAppSetting(doc, "Database", db);

			// Only the server goes into this address, not the port stored in ServiceEndpoint. The
			// empty strings keep any existing binding, bindingConfig and contract.
			SetClientEndpoint(doc, "LorbeLiaOfficePluginService", string.Format("http://{0}/LorbeLia/LorbeLiaOfficePluginService.svc", server), string.Empty, string.Empty, string.Empty);

            // Overwrites the file in place; if saving fails the action throws after the settings
            // have been changed only in memory.
            doc.Save(docPath);
        }
        #endregion
    }
}
