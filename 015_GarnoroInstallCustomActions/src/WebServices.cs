using System;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using Microsoft.Deployment.WindowsInstaller;
using System.Xml.Linq;
using System.IO;

namespace Garnoro.Install.CustomActions
{
    public class WebServices
    {
        [CustomAction]
        public static ActionResult SetupPerformanceCounters(Session session)
        {
            Record messageRecord = new Record(1); // argument is the number of fields in this type message (always use 1)

            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult Enable32BitAppsOnAppPool(Session session)
        {
            Record messageRecord = new Record(1); //an argument is the number of fields in this type of message (always use 1  

            string appPool = session["GQ_APPPOOLNAME"];

            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.FileName = Environment.SystemDirectory + "\\inetsrv\\appcmd.exe";
            process.StartInfo.Arguments = "set apppool " + appPool + " /enable32BitAppOnWin64:true";
            process.Start();
            // Waits so the pool change is finished before later steps run. The exit code is not
            // checked, so an appcmd failure still reports success.
            process.WaitForExit();

            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult UpdateDataServicesEndpointServerInWebConfig(Session session)
        {
            // INSTALLDIR is joined without a separator, so it must end with a backslash. The
            // upgrade read instead uses Path.Combine.
            string config = session["INSTALLDIR"] + "Web.config";
            string server = session["GQ_DATASERVICESSERVER"];
            string site = "LorbeLiaDataServices";

            UpdateServiceClientEndpointServerInConfig(config, server, site);

            return ActionResult.Success;   // indicate success to the Installer service.
        }

        [CustomAction]
        public static ActionResult UpdateWebServicesEndpointServerInWebConfig(Session session)
        {
            string config = session["INSTALLDIR"] + "Web.config";
            string server = session["GQ_WEBSERVICESSERVER"];
            string site = "LorbeLia5WebServices";

            UpdateServiceClientEndpointServerInConfig(config, server, site);

            return ActionResult.Success;   // indicate success to the Installer service.
        }

        private static bool UpdateServiceClientEndpointServerInConfig(string config, string server, string site)
        {
            XmlDocument document = new XmlDocument();
            document.Load(config);

            System.Xml.XPath.XPathNavigator navigator = document.DocumentElement.CreateNavigator();
            // If any of these elements is missing, the file is left unsaved. The callers ignore
            // this result and still report success.
            if (!navigator.MoveToChild("system.serviceModel", String.Empty)) return false;
            if (!navigator.MoveToChild("client", String.Empty)) return false;
            if (!navigator.MoveToChild("endpoint", String.Empty)) return false;

            // At this point we are in the endpoint
            do
            {
                string name = navigator.GetAttribute("name", "");

                navigator.MoveToAttribute("address", "");
                string address = navigator.Value;
                int index = address.LastIndexOf("://");

                // Only addresses in the expected format are updated
                if (index != -1)
                {
                    // Move to the first index past the ://
                    index += 3;

                    // Now find the index of the next /
                    int endOfServerIndex = address.IndexOf("/", index);
                    int endOfOldSiteIndex = address.IndexOf("/", endOfServerIndex + 1);

                    // Get the site from the address.
                    // endOfServerIndex is the end of the server.
                    // endOfOldSiteIndex is the end of old site.
                    // We can get the site using these two indexes and the Substring method. We need to add
                    // one to the endOfServerIndex since we start the substring after the slash character.  
                    string oldSite = address.Substring(endOfServerIndex + 1, endOfOldSiteIndex - endOfServerIndex - 1);
                    // The site segment is compared case-insensitively. Only endpoints for this
                    // site have their address rewritten.
                    if (String.Compare(site, oldSite, true) == 0)
                    {
                        string newAddress = string.Format("http://{0}/{1}", server, address.Substring(endOfServerIndex + 1));
                        navigator.SetValue(newAddress);
                    }
                }

                // Returns from the address attribute to the endpoint element. Without this,
                // MoveToNext would step through attributes instead of sibling endpoints.
                navigator.MoveToParent();

            } while (navigator.MoveToNext());

            // Saving always rewrites the whole file, even when no address matched.
            document.Save(config);

            return true;  // indicates success since we failed if there was an issue.
        }

        [CustomAction]
        public static ActionResult ReadSettingsForMajorUpgrade(Session session)
        {
            string installDir = session["INSTALLDIR"];
            XDocument XDoc = XDocument.Load(Path.Combine(installDir, "Web.config"));

            // Keys are matched case-insensitively and the last matching entry wins. Last() throws
            // if there is no such key, and an add element without a key attribute throws too;
            // either way the action fails.
            var lastElementServerPort = (
                from first in XDoc.Descendants("appSettings")
                from second in first.Descendants("add")
                where second.Attribute("key").Value.ToLower() == "serviceendpoint"
                select second.Attribute("value").Value).Last();

            var lastElementLoginUsername = (
                from first in XDoc.Descendants("appSettings")
                from second in first.Descendants("add")
                where second.Attribute("key").Value.ToLower() == "systemuser"
                select second.Attribute("value").Value).Last();

            var lastElementLoginPassword = (
                from first in XDoc.Descendants("appSettings")
                from second in first.Descendants("add")
                where second.Attribute("key").Value.ToLower() == "systempw"
                select second.Attribute("value").Value).Last();

            // The endpoint is expected as "server:port". For example, "srv:8080" gives the port
            // "8080".
            int index = lastElementServerPort.IndexOf(':');
            string serverPort = lastElementServerPort.Substring(index + 1, lastElementServerPort.Length - index - 1);

            session["GQ_APPSERVER"] = lastElementServerPort.Substring(0, index);
            session["GQ_SERVERPORT"] = serverPort;
            session["GQ_QPULSEUSERNAME"] = lastElementLoginUsername;
            session["GQ_QPULSEPASSWORD"] = lastElementLoginPassword;

            return ActionResult.Success;
        }

    }
}
