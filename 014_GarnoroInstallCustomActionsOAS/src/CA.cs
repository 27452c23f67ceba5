/*
 * Windows Installer custom actions that carry settings from an earlier install into this web
 * application's Web.config and log patch steps. On a major upgrade,
 * BeforeRemoveExistingProductsOnMajorUpgrade_ImmediateExecution reads the old Web.config under
 * PREVINSTALLDIR and copies its service endpoint and SQL login into session properties. Each
 * immediate AfterInstallFiles action then packs INSTALLDIR and those properties into the
 * CustomActionData of the deferred action with the same name. That deferred action unpacks them
 * and calls ConfigureDefaultWebConfig, which edits the installed Web.config through the XML helper
 * methods. The upgrade properties are only filled if the before-remove action runs ahead of the
 * after-install immediate action.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Deployment.WindowsInstaller;
using System.Windows.Forms;
using System.Xml.XPath;

namespace Garnoro.Install.CustomActions.OAS
{
    /// <summary>
    /// A static class with no fields; every value passed between actions travels through session
    /// properties or CustomActionData.
    /// </summary>
    public class CA
    {
        #region Patch Actions

        /// <summary>
        /// Each of the three patch actions only writes an Info message naming itself and returns
        /// Success; none of them reads or changes anything.
        /// </summary>
        [CustomAction]
        public static ActionResult BeforePatchFiles_ImmediateExecution(Session session)
        {
            session.Message(InstallMessage.Info, new Record("BeforePatchFiles_ImmediateExecution: "));
            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult AfterPatchFiles_ImmediateExecution(Session session)
        {
            session.Message(InstallMessage.Info, new Record("AfterPatchFiles_ImmediateExecution: "));
            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult AfterPatchFiles_DeferredExecution(Session session)
        {
            session.Message(InstallMessage.Info, new Record("AfterPatchFiles_DeferredExecution: "));
            return ActionResult.Success;
        }

        #endregion

        #region Install/Uninstall/Upgrade Actions

        /// <summary>
        /// Fills GQ_APPSERVER, GQ_SERVERPORT and the four IS_SQLSERVER_* properties from the old
        /// install, so the upgrade keeps the earlier answers without asking for them again.
        /// </summary>
        [CustomAction]
        public static ActionResult BeforeRemoveExistingProductsOnMajorUpgrade_ImmediateExecution(Session session)
        {
            session.Message(InstallMessage.Info, new Record("BeforeRemoveExistingProductsOnMajorUpgrade_ImmediateExecution: "));

            // Get the previous install directory
            string prevInstallDir = session["PREVINSTALLDIR"];

            // Load the previous web.config
            XmlDocument doc = new XmlDocument();
            // PREVINSTALLDIR must name a folder holding Web.config; if the file is missing, Load
            // throws and the exception leaves the action.
            doc.Load(Path.Combine(prevInstallDir, "Web.config"));

            // Gather previous config values that we can reuse
            string prevServiceEndpoint = GetAppSetting(doc, "ServiceEndpoint");
            // "appsrv:8080" splits into "appsrv" and "8080". If the setting is absent,
            // GetAppSetting returns an empty string, Split gives a single element, and reading
            // index 1 throws.
            string[] prevServiceEndpointData = prevServiceEndpoint.Split(':');
            session["GQ_APPSERVER"] = prevServiceEndpointData[0];
            session["GQ_SERVERPORT"] = prevServiceEndpointData[1];
            // An empty string from GetConnectionString gives a builder whose four properties read
            // as empty strings.
            SqlConnectionStringBuilder sqlConnStr = new SqlConnectionStringBuilder(GetConnectionString(doc, "OfflineAuditTempDB"));
            session["IS_SQLSERVER_SERVER"] = sqlConnStr.DataSource;
            session["IS_SQLSERVER_DATABASE"] = sqlConnStr.InitialCatalog;
            session["IS_SQLSERVER_USERNAME"] = sqlConnStr.UserID;
            session["IS_SQLSERVER_PASSWORD"] = sqlConnStr.Password;

            return ActionResult.Success;
        }

        /// <summary>
        /// Deferred actions cannot read ordinary session properties, so this immediate action
        /// collects the values they need while the session is still readable.
        /// </summary>
        [CustomAction]
        public static ActionResult AfterInstallFilesOnMajorUpgrade_ImmediateExecution(Session session)
        {
            session.Message(InstallMessage.Info, new Record("AfterInstallFilesOnMajorUpgrade_ImmediateExecution: "));
            string installDir = session["INSTALLDIR"];
            string server = session["GQ_APPSERVER"];
            string port = session["GQ_SERVERPORT"];
            string sqlServer = session["IS_SQLSERVER_SERVER"];
            string sqlDB = session["IS_SQLSERVER_DATABASE"];
            string sqlUser = session["IS_SQLSERVER_USERNAME"];
            string sqlPassword = session["IS_SQLSERVER_PASSWORD"];
            string prevInstallDir = session["PREVINSTALLDIR"];
            string[] customData = { installDir, server, port, prevInstallDir, sqlServer, sqlDB, sqlUser, sqlPassword };
            // Setting a property named after the deferred action becomes that action's
            // CustomActionData. Order: installDir, server, port, prevInstallDir, then the four SQL
            // values. Each value is escaped, so a ';' inside one does not shift later fields.
            session["AfterInstallFilesOnMajorUpgrade_DeferredExecution"] = string.Join(";", customData.Select(Uri.EscapeDataString));
            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult AfterInstallFilesOnMajorUpgrade_DeferredExecution(Session session)
        {
            session.Message(InstallMessage.Info, new Record("AfterInstallFilesOnMajorUpgrade_DeferredExecution: "));
            // The deferred action reads its values from CustomActionData, which was built by the
            // immediate action of the same name joining eight escaped fields with ';'. The field
            // order here must match that join exactly.
            string[] customData = session["CustomActionData"].Split(';').Select(Uri.UnescapeDataString).ToArray();
            // The indexes below assume eight fields. A password stored as "pa%3Bss" comes back as
            // "pa;ss" after unescaping.
            string installDir = customData[0];
            string server = customData[1];
            string port = customData[2];
            string prevInstallDir = customData[3];
            string sqlServer = customData[4];
            string sqlDB = customData[5];
            string sqlUser = customData[6];
            string sqlPassword = customData[7];
            // The new Web.config is written first, so if that throws, the old folder is never
            // deleted.
            ConfigureDefaultWebConfig(session, installDir, server, port, sqlServer, sqlDB, sqlUser, sqlPassword);

            // The old folder is removed only when it differs from the new one by case-insensitive
            // ordinal comparison, ignoring trailing separators. Otherwise the files just configured would be
            // deleted. Directory.Exists avoids a failure when the folder is already gone.
            if (string.Compare(prevInstallDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), installDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase) != 0 && Directory.Exists(prevInstallDir))
            {
                // Recursive delete removes every file and subfolder. "C:\App\" against "c:\app"
                // compares equal after trimming, so nothing is deleted, while "C:\App1" against
                // "C:\App2" deletes C:\App1.
                Directory.Delete(prevInstallDir, true);
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Counterpart for a fresh install: there is no previous folder, so only seven fields are
        /// packed, taken from the properties as they stand.
        /// </summary>
        [CustomAction]
        public static ActionResult AfterInstallFilesOnInstall_ImmediateExecution(Session session)
        {
            session.Message(InstallMessage.Info, new Record("AfterInstallFilesOnInstall_ImmediateExecution: "));
            string installDir = session["INSTALLDIR"];
            string server = session["GQ_APPSERVER"];
            string port = session["GQ_SERVERPORT"];
            string sqlServer = session["IS_SQLSERVER_SERVER"];
            string sqlDB = session["IS_SQLSERVER_DATABASE"];
            string sqlUser = session["IS_SQLSERVER_USERNAME"];
            string sqlPassword = session["IS_SQLSERVER_PASSWORD"];
            string[] customData = { installDir, server, port, sqlServer, sqlDB, sqlUser, sqlPassword };
            // Becomes CustomActionData for the deferred install action. The field order must match
            // the indexes read there; each value is escaped, so a ';' inside one does not shift them.
            session["AfterInstallFilesOnInstall_DeferredExecution"] = string.Join(";", customData.Select(Uri.EscapeDataString));
            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult AfterInstallFilesOnInstall_DeferredExecution(Session session)
        {
            session.Message(InstallMessage.Info, new Record("AfterInstallFilesOnInstall_DeferredExecution: "));
            // Seven escaped fields in the order joined by AfterInstallFilesOnInstall_ImmediateExecution.
            string[] customData = session["CustomActionData"].Split(';').Select(Uri.UnescapeDataString).ToArray();
            // With no prevInstallDir field, the SQL values sit one index lower than in the upgrade
            // action: server at 3 here, against 4 there.
            string installDir = customData[0];
            string server = customData[1];
            string port = customData[2];
            string sqlServer = customData[3];
            string sqlDB = customData[4];
            string sqlUser = customData[5];
            string sqlPassword = customData[6];
            ConfigureDefaultWebConfig(session, installDir, server, port, sqlServer, sqlDB, sqlUser, sqlPassword);
            return ActionResult.Success;
        }

        #endregion

        #region UI Validation Actions

        /// <summary>
        /// Sets GQ_SERVEROK to "Yes" only for a non-empty GQ_APPSERVER; otherwise it shows a modal
        /// error and leaves GQ_SERVEROK as it was. It returns Success either way, so the result is
        /// reported only through that property.
        /// </summary>
        [CustomAction]
        public static ActionResult ValidateServer(Session session)
        {
            if (session["GQ_APPSERVER"].Length > 0)
            {
                session["GQ_SERVEROK"] = "Yes";
            }
            else {
                MessageBox.Show("Please enter a server name to continue", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return ActionResult.Success;
        }

        #endregion

        #region App.Config Methods

        /// <summary>
        /// Finds the first add element under any appSettings whose key matches. The name is placed
        /// inside single quotes in the XPath, so a name containing a quote breaks the expression.
        /// With no match, the result is an empty string, not null.
        /// </summary>
        private static string GetAppSetting(XmlDocument doc, string appSettingName)
        {
            XmlNode appSetting = doc.SelectSingleNode(string.Format("//appSettings/add[@key='{0}']", appSettingName));
            if (appSetting != null)
            {
                // A matching element without a value attribute yields null here, and reading Value
                // then throws.
                return appSetting.Attributes["value"].Value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Insert-or-update: a missing entry is created with an empty value attribute, then both
        /// paths assign the value on the last line.
        /// </summary>
        private static void SetAppSetting(XmlDocument doc, string appSettingName, string value)
        {
            XmlNode appSetting = doc.SelectSingleNode(string.Format("//appSettings/add[@key='{0}']", appSettingName));
            if (appSetting == null)
            {
                XmlElement appSettings = (XmlElement)doc.SelectSingleNode("//appSettings");
                if (appSettings == null)
                {
                    appSettings = doc.CreateElement("appSettings");
                    doc.AppendChild(appSettings);
                }

                appSetting = doc.CreateElement("add");
                XmlAttribute attr = doc.CreateAttribute("key");
                attr.Value = appSettingName;
                appSetting.Attributes.Append(attr);
                attr = doc.CreateAttribute("value");
                appSetting.Attributes.Append(attr);

                appSettings.AppendChild(appSetting);
            }

            appSetting.Attributes["value"].Value = value;
        }

        /// <summary>
        /// Same lookup as GetAppSetting, but it matches connectionStrings/add by its name attribute
        /// and returns connectionString.
        /// </summary>
        private static string GetConnectionString(XmlDocument doc, string connName)
        {
            XmlNode connString = doc.SelectSingleNode(string.Format("//connectionStrings/add[@name='{0}']", connName));
            if (connString != null)
            {
                return connString.Attributes["connectionString"].Value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Insert-or-update for a named connection string, following the same steps as
        /// SetAppSetting with name and connectionString attributes.
        /// </summary>
        private static void SetConnectionString(XmlDocument doc, string connName, string connectionString)
        {
            XmlNode connString = doc.SelectSingleNode(string.Format("//connectionStrings/add[@name='{0}']", connName));
            if (connString == null)
            {
                XmlElement connStrings = (XmlElement)doc.SelectSingleNode("//connectionStrings");
                if (connStrings == null)
                {
                    connStrings = doc.CreateElement("connectionStrings");
                    doc.AppendChild(connStrings);
                }

                connString = doc.CreateElement("add");
                XmlAttribute attr = doc.CreateAttribute("name");
                attr.Value = connName;
                connString.Attributes.Append(attr);
                attr = doc.CreateAttribute("connectionString");
                connString.Attributes.Append(attr);

                connStrings.AppendChild(connString);
            }

            connString.Attributes["connectionString"].Value = connectionString;
        }

        /// <summary>
        /// Removes the first client endpoint with the given name from its parent. An
        /// XPathException, for example from a quote in the name, is caught, and the document is
        /// then left unchanged.
        /// </summary>
        private static void DeleteClientEndpoint(XmlDocument doc, string endpointName)
        {
            try
            {
                XmlNode client = doc.SelectSingleNode(string.Format("//system.serviceModel/client/endpoint[@name='{0}']", endpointName));
                if (client != null)
                {
                    client.ParentNode.RemoveChild(client);
                }
            }
            catch (XPathException)
            {
            }
        }

        /// <summary>
        /// Finds or creates the named endpoint, creating system.serviceModel and its direct client
        /// child as needed. Each of address, binding, bindingConfig and contract is written only
        /// when it is not null or whitespace, so an empty argument keeps the existing attribute.
        /// </summary>
        private static void SetClientEndpoint(XmlDocument doc, string endpointName, string address, string binding, string bindingConfig, string contract)
        {
            XmlAttribute attr;
            XmlNode endpoint = doc.SelectSingleNode(string.Format("//system.serviceModel/client/endpoint[@name='{0}']", endpointName));
            if (endpoint == null)
            {
                XmlElement serviceModel = (XmlElement)doc.SelectSingleNode("//system.serviceModel");
                if (serviceModel == null)
                {
                    serviceModel = doc.CreateElement("system.serviceModel");
                    doc.AppendChild(serviceModel);
                }
                // The relative path "client" matches only a direct child of system.serviceModel.
                XmlElement client = (XmlElement)serviceModel.SelectSingleNode("client");
                if (client == null)
                {
                    client = doc.CreateElement("client");
                    serviceModel.AppendChild(client);
                }

                endpoint = doc.CreateElement("endpoint");
                attr = doc.CreateAttribute("name");
                attr.Value = endpointName;
                endpoint.Attributes.Append(attr);

                client.AppendChild(endpoint);
            }

            if (!string.IsNullOrWhiteSpace(address))
            {
                attr = endpoint.Attributes["address"];
                if (attr == null)
                {
                    attr = doc.CreateAttribute("address");
                    endpoint.Attributes.Append(attr);
                }

                endpoint.Attributes["address"].Value = address;
            }

            if (!string.IsNullOrWhiteSpace(binding))
            {
                attr = endpoint.Attributes["binding"];
                if (attr == null)
                {
                    attr = doc.CreateAttribute("binding");
                    endpoint.Attributes.Append(attr);
                }

                endpoint.Attributes["binding"].Value = binding;
            }

            if (!string.IsNullOrWhiteSpace(bindingConfig))
            {
                attr = endpoint.Attributes["bindingConfig"];
                if (attr == null)
                {
                    attr = doc.CreateAttribute("bindingConfig");
                    endpoint.Attributes.Append(attr);
                }

                endpoint.Attributes["bindingConfig"].Value = bindingConfig;
            }

            if (!string.IsNullOrWhiteSpace(contract))
            {
                attr = endpoint.Attributes["contract"];
                if (attr == null)
                {
                    attr = doc.CreateAttribute("contract");
                    endpoint.Attributes.Append(attr);
                }

                endpoint.Attributes["contract"].Value = contract;
            }
        }

        #endregion

        /// <summary>
        /// Rewrites INSTALLDIR\Web.config in memory from the unpacked values and saves it once at
        /// the end.
        /// </summary>
        private static void ConfigureDefaultWebConfig(Session session, string installDir, string server, string port, string sqlServer, string sqlDB, string sqlUser, string sqlPassword)
        {
            session.Message(InstallMessage.Info, new Record("ConfigureDefaultWebConfig: Configuring config values"));
            XmlDocument doc = new XmlDocument();
            string webConfigPath = Path.Combine(installDir, "Web.config");
            doc.Load(webConfigPath);

            // "appsrv" and "8080" give "appsrv:8080", the same form the upgrade action splits back
            // on ':'. Both endpoint settings receive it.
            string endpoint = string.Format("{0}:{1}", server, port);
            SetAppSetting(doc, "ServiceEndpoint", endpoint);
            SetAppSetting(doc, "MessageServiceEndPoint", endpoint);

            // The string is built from a blank builder, so only these four keywords are written,
            // and any other keyword in the old string is not carried over. The ?? guards give the
            // setters a string instead of null, which they reject.
            SqlConnectionStringBuilder sqlConnStr = new SqlConnectionStringBuilder();
            sqlConnStr.DataSource = sqlServer ?? string.Empty;
            sqlConnStr.InitialCatalog = sqlDB ?? string.Empty;
            sqlConnStr.UserID = sqlUser ?? string.Empty;
            sqlConnStr.Password = sqlPassword ?? string.Empty;
            // "db1", "Audit", "u" and "p" give "Data Source=db1;Initial Catalog=Audit;User
            // ID=u;Password=p"; the builder quotes values that hold special characters.
            string sqlConnectionString = sqlConnStr.ConnectionString;
            SetConnectionString(doc, "OfflineAuditTempDB", sqlConnectionString);

            string lorbeliaOfficePluginEndpoint = string.Format(@"http://{0}/LorbeLiaDataPortal/LorbeLiaOfficePluginService.svc", server);
            // Binding, bindingConfig and contract are passed empty, so SetClientEndpoint changes
            // only the address and keeps the other attributes an existing endpoint already has.
            SetClientEndpoint(doc, "LorbeLiaOfficePluginService", lorbeliaOfficePluginEndpoint, String.Empty, String.Empty, String.Empty);

            // Nothing reaches disk before this call, so an exception in any earlier step leaves
            // the file unchanged.
            doc.Save(webConfigPath);
        }
    }
}
