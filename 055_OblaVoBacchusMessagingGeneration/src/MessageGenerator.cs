/*
 * Builds outgoing notification messages from message settings and trigger results, and builds the
 * goto links placed in them. The subject gets positional parameters substituted. The body comes
 * either from the trigger result itself or from the report generator. Optional attachments are
 * added for the Windows client goto link, for embedded images and for an iCalendar entry. Each
 * link builder returns null when its location, the matching GotoInclude flag or a connection ID is
 * missing. ConnectionInfo must be set before GenerateMessage is called, and
 * AvailableConnectionsCount decides whether web links get a database subdomain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Messaging.ServerInterface;
using OblaVo.Bacchus.Messaging.Common;

namespace OblaVo.Bacchus.Messaging.Generation
{
    public class MessageGenerator : IGoToLinkGenerator
    {
        /// <summary>
        /// Both web locations start as empty strings; the private link builders treat an empty
        /// location as having no web app configured and return it unchanged.
        /// </summary>
        public MessageGenerator()
        {
            BacchusWebLocation = String.Empty;
            BacchusNewWebLocation = String.Empty;
        }

        public MessageGenerator(ConnectionInfo connectionInfo, ReportGenerator reportGenerator)
            : this()
        {
            ConnectionInfo = connectionInfo;
            ReportGenerator = reportGenerator;
        }

        public ReportGenerator ReportGenerator { get; set; }
        public ConnectionInfo ConnectionInfo { get; set; }
        public String BacchusWebLocation { get; set; }
        public string BacchusNewWebLocation { get; set; }
        /// <summary>
        /// When greater than one, web links prefix the host with the lower-cased database name, so
        /// database DB1 on host web becomes db1.web.
        /// </summary>
        public int AvailableConnectionsCount { get; set; }
        /// <summary>
        /// Used only as the default sender passed to the iCalendar attachment generator.
        /// </summary>
        public string DefaultFromAddress { get; set; }
        
        public String GetWinGoToLink(MessageSettingContainer settings, int gotoConditionID)
        {
            // Returns null unless the WindowsClient flag is set in GotoInclude and a connection ID
            // exists; the link embeds that connection ID as the database and the goto condition ID
            // as the target.
            if ((settings.GotoInclude & GotoInclude.WindowsClient) != GotoInclude.WindowsClient || ConnectionInfo == null || string.IsNullOrEmpty(ConnectionInfo.ConnectionID))
                return null;

            return String.Format("qpulselocate:88/db={0};id={1}", ConnectionInfo.ConnectionID, gotoConditionID);
        }
        
        public String GetWebGoToLink(MessageSettingContainer settings, IMessageTriggerResult mtr, int gotoConditionID)
        {
            // A link needs a configured web location, the WebApp flag and a connection ID; the
            // connection ID also serves as the database name in the query and subdomain.
            if (String.IsNullOrEmpty(BacchusWebLocation) || (settings.GotoInclude & GotoInclude.WebApp) != GotoInclude.WebApp || ConnectionInfo == null ||
                string.IsNullOrEmpty(ConnectionInfo.ConnectionID))
                return null;

            return GetWebGotoLink(mtr, gotoConditionID, ConnectionInfo.ConnectionID, settings);
        }

        public string GetNewWebGoToLink(MessageSettingContainer settings, IMessageTriggerResult mtr, int gotoConditionID)
        {
            if (String.IsNullOrEmpty(BacchusNewWebLocation) || (settings.GotoInclude & GotoInclude.WebApp) != GotoInclude.WebApp || ConnectionInfo == null || string.IsNullOrEmpty(ConnectionInfo.ConnectionID))
                return null;

            return GetNewWebGotoLink(mtr, gotoConditionID, ConnectionInfo.ConnectionID);
        }

        private String GetWebGotoLink(IMessageTriggerResult mtr, int gotoConditionID, string dbDisplayName, MessageSettingContainer settings)
        {
            String webLocation = BacchusWebLocation;

            if (webLocation != String.Empty)
            {
                UriBuilder uriBuilder = new UriBuilder(webLocation);
                // Legacy locations are recognised by a fixed marker in the path. They get
                // /GoTo.aspx and a cid parameter and keep their host, while other locations get a
                // gotoid parameter and, with several connections, a database subdomain.
                var isLegacyLocation = this.IsLegacyLocation(uriBuilder.Path);

                // Trimming one trailing slash keeps the later /GoTo.aspx append from producing a
                // double slash.
                if (uriBuilder.Path.EndsWith("/"))
                    uriBuilder.Path = uriBuilder.Path.Remove(uriBuilder.Path.Length - 1, 1);

                // The module comes from the trigger result's ID, falling back to the setting's
                // MessageId; if neither exists, the query of the configured location is kept as it
                // is.
                if (mtr.ID != null)
                    uriBuilder.Query = this.GenerateWebQueryString((ModuleKey)mtr.ID.AssocModule, gotoConditionID, dbDisplayName, isLegacyLocation);
                else if (settings != null && settings.MessageId != null)
                    uriBuilder.Query = this.GenerateWebQueryString((ModuleKey)settings.MessageId.AssocModule, gotoConditionID, dbDisplayName, isLegacyLocation);

                if (isLegacyLocation)
                    uriBuilder.Path += "/GoTo.aspx";
                else if (AvailableConnectionsCount > 1)
                    uriBuilder.Host = dbDisplayName.ToLowerInvariant() + "." + uriBuilder.Host;

                // Example: a location with host web and path /app/, database DB1, two connections,
                // module CC and condition 42 gives path /app, query gotoid=42&db=DB1 and host
                // db1.web.
                webLocation = uriBuilder.Uri.GetComponents(UriComponents.AbsoluteUri, UriFormat.UriEscaped);
            }

            return webLocation;
        }

        private bool IsLegacyLocation(string urlPath)
        {
            if (string.IsNullOrEmpty(urlPath))
                return false;

            return urlPath.ToLower().Contains("qpulseweb");
        }

        private string GenerateWebQueryString(ModuleKey moduleKey, int gotoConditionID, string dbDisplayName, bool isLegacyLocation)
        {
            string result = string.Empty;
            // Only these five module keys get a query; every other module yields an empty string,
            // which clears the query of the built link.
            if ((moduleKey == ModuleKey.CC) || (moduleKey == ModuleKey.Complaints) || (moduleKey == ModuleKey.NC)
                || (moduleKey == ModuleKey.Nc) || (moduleKey == ModuleKey.Approval))
            {
                if (isLegacyLocation)
                    result = string.Format("cid={0}&db={1}", gotoConditionID, dbDisplayName);
                else
                    result = string.Format("gotoid={0}&db={1}", gotoConditionID, dbDisplayName);
            }

            return result;
        }

        /// <summary>
        /// Returns null when NewWebGotoGenerator produces no path for the trigger result; otherwise
        /// the path is appended after making sure the base path ends with a slash.
        /// </summary>
        private string GetNewWebGotoLink(IMessageTriggerResult mtr, int gotoConditionID, string dbDisplayName)
        {
            String webLocation = BacchusNewWebLocation;

            if (webLocation != String.Empty)
            {
                string path = NewWebGotoGenerator.GenerateWebGotoPath(mtr);
                if (string.IsNullOrEmpty(path))
                    return null;
                
                UriBuilder uriBuilder = new UriBuilder(webLocation);
                
                if (AvailableConnectionsCount > 1)
                    uriBuilder.Host = dbDisplayName.ToLowerInvariant() + "." + uriBuilder.Host;

                if (!uriBuilder.Path.EndsWith("/"))
                    uriBuilder.Path = uriBuilder.Path + "/";

                uriBuilder.Path = uriBuilder.Path + path;

                webLocation = uriBuilder.Uri.GetComponents(UriComponents.AbsoluteUri, UriFormat.UriEscaped);
            }

            return webLocation;
        }

        public Message GenerateMessage(MessageSettingContainer settings, IMessageTriggerResult messageData,
            ConnectionInfo connectionInfo)
        {
            // Uses goto ID -1 and always builds a body; no subject parameters are passed, so the
            // params array is empty and subject placeholders are left as they are.
            return this.GenerateMessage(settings, messageData, connectionInfo, -1, true);
        }

        public Message GenerateMessage(MessageSettingContainer settings, IMessageTriggerResult messageData, ConnectionInfo connectionInfo, int gotoID, bool bodyRequired, params object[] paramValues)
        {
            // Only this instance's ConnectionInfo is checked. The connectionInfo argument supplies
            // the database name for the web links, while the instance one feeds the report
            // generator and the goto attachment.
            if (this.ConnectionInfo == null)
                throw new InvalidOperationException("ConnectionInfo has not been set");

            var message = new Message();
            message.Format = settings.Format;
            message.Subject = settings.Subject;
            message.Subject = this.SubstituteParams(message.Subject, paramValues);

            var webGotoLink = String.Empty;
            var newWebGotoLink = String.Empty;

            // A trigger result that renders its own body supplies both the HTML and the plain
            // text. No web links are built in that case, so any iCalendar attachment receives
            // empty link strings.
            if (bodyRequired && messageData is ITriggerResultBody)
                message.Body.HTMLBody = message.Body.PlainTextBody = ((ITriggerResultBody)messageData).GetBody(settings);
            else if (bodyRequired)
            {
                if ((settings.GotoInclude & GotoInclude.WebApp) == GotoInclude.WebApp)
                {
                    webGotoLink = this.GetWebGotoLink(messageData, gotoID, connectionInfo.ConnectionID, settings);
                    newWebGotoLink = this.GetNewWebGotoLink(messageData, gotoID, connectionInfo.ConnectionID);
                }

                message.Body =
                    ReportGenerator.GenerateMessageBody(
                        ConnectionInfo,
                        settings,
                        messageData.Data, webGotoLink, newWebGotoLink);

                // The lookbehind matches text after an img tag's src= and an opening quote, up to
                // the closing quote; each distinct URL becomes one image attachment, so an image
                // used twice is attached once.
                var imgSrcRegex = new Regex("(?<=img+.+src\\=['\"])(?<Url>[^'\"]*)(?=['\"])");
                var imageMatches = imgSrcRegex.Matches(message.Body.HTMLBody);

                foreach (Match match in imageMatches)
                    if (message.Attachments.Cast<MessageImageAttachment>().All(p => p.AttachmentName != match.Value))
                        message.Attachments.Add(new MessageImageAttachment(match.Value));
            }

            GotoAttachment gotoAttachment = null;
            // The goto attachment is kept in a variable so that the iCalendar step can embed the
            // same file data.
            if ((settings.GotoInclude & GotoInclude.WindowsClient) == GotoInclude.WindowsClient)
            {
                gotoAttachment = new GotoAttachment(gotoID, ConnectionInfo.ConnectionID);
                message.Attachments.Add(gotoAttachment);
            }

            if (settings.ICalendarEnabled)
            {
                String base64Goto = null;
                if (gotoAttachment != null)
                {
                    // Rewinding makes the read start at the beginning whatever position
                    // GetFileData left; the whole content becomes the base64 goto data for the
                    // calendar entry.
                    var stream = gotoAttachment.GetFileData();
                    stream.Seek(0, SeekOrigin.Begin);
                    var data = new byte[stream.Length];
                    stream.Read(data, 0, (int)stream.Length);
                    base64Goto = Convert.ToBase64String(data);
                }

                var attachment =
                    ICalendarAttachmentGenerator.GenerateICalendarAttachment(settings.ICalendarFieldMappings,
                        messageData.BaseData, settings.GotoInclude, DefaultFromAddress, webGotoLink, newWebGotoLink, base64Goto);

                // The generator may return null, in which case no calendar attachment is added.
                if (attachment != null)
                    message.Attachments.Add(attachment);
            }

            return message;
        }

        /// <summary>
        /// Replaces each {i} with the i-th value's ToString, or with nothing for a null value; for
        /// example Issue {0} by {1} with 7 and null becomes Issue 7 by . Placeholders beyond the
        /// array, such as {2}, remain, and a null array returns the text unchanged.
        /// </summary>
        private string SubstituteParams(string text, params object[] paramValues)
        {
            if (paramValues == null)
                return text;

            var sb = new StringBuilder(text);

            for (int i = 0; i < paramValues.Length; i++)
            {
                var val = paramValues[i];
                sb.Replace(String.Concat(@"{", i.ToString(), @"}"), val != null ? val.ToString() : String.Empty);
            }

            return sb.ToString();
        }
    }
}
