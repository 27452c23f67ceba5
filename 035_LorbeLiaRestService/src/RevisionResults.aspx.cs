/*
 * Shows the outcome of a document revision lookup started from Default.aspx. The SearchKey in
 * session finds the background task. The page then renders an expiry notice, an encoded error, a
 * not-found message, or the revision's attachments into the MainContentHtml literal. The document
 * and revision numbers the user typed, kept in session, are echoed in the messages, while the
 * attachment links use the numbers on the returned contract.
 */
using System;
using System.Text;
using System.Web;
using LorbeLiaRestService.CoreServices.DataContracts.Documents;

namespace LorbeLiaRestService
{
    public partial class RevisionResults : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            var searchKey = Session["SearchKey"] == null ? String.Empty : (String)Session["SearchKey"];

            if (String.IsNullOrEmpty(searchKey))
            {
                // Redirect with false does not end the response, so the return skips the lookup
                // below.
                Response.Redirect(ResolveUrl("~/Default.aspx"), false);
                return;
            }

            StringBuilder mainContentHtml = new StringBuilder();

            BackgroundTaskResult r = BackgroundTaskController.GetResult(new Guid(searchKey));

            // Null means the cached entry has gone or the task has not finished; Waiting.aspx
            // redirects here only after a result exists.
            if (r == null)
            {
                string backUrl = ResolveUrl("~/Default.aspx");
                mainContentHtml.Append(string.Format("<a href=\"{0}\">&lt;&lt; Back</a><br/><br/>", backUrl));
                mainContentHtml.Append(string.Format("The search results have expired, go back and re-run the search."));
                MainContentHtml.Text = mainContentHtml.ToString();
                return;
            }

            Object result = r.value;

            if (result is Exception)
            {
                // The exception's full ToString text, stack trace included, is HTML-encoded before
                // display.
                MainContentHtml.Text = string.Format("<b>There was an error {0}</b>", HttpUtility.HtmlEncode(result.ToString()));
                return;
            }

            // A null stored by FetchDocumentRevision, or a value of any other type, becomes null
            // here and is reported as not found.
            DocumentContract documentRevision = result as DocumentContract;

            string url = ResolveUrl("~/Default.aspx");
            string queriedRevisionNumber = (string)Session["DocumentRevision"];
            string queriedDocumentNumber = (string)Session["DocumentNumber"];

            mainContentHtml.Append(string.Format("<a href=\"{0}\">&lt;&lt; Back</a><br/>", url));

            if (documentRevision == null)
            {
                mainContentHtml.Append(
                    string.Format(
                        "<p>Revision {0} of document \"{1}\" not found.</p>",
                        HttpUtility.HtmlEncode(queriedRevisionNumber),
                        HttpUtility.HtmlEncode(queriedDocumentNumber)));
            }
            else
            {
                mainContentHtml.Append(
                    string.Format(
                        "<p>Q-Pulse found revision {0} of document \"{1}\" with {2} attachment{3}.<br/>",
                        HttpUtility.HtmlEncode(queriedRevisionNumber),
                        HttpUtility.HtmlEncode(queriedDocumentNumber),
                        documentRevision.Attachments.Length,
                        documentRevision.Attachments.Length == 1 ? "" : "s"));

                // Numbering and row classes alternate as on the keyword results page: index 0 gets
                // evenRowLink and is shown as 1.
                int index = 0;
                
                foreach (AttachmentContract attachment in documentRevision.Attachments)
                {

                    string rowclass = index % 2 == 0 ? "evenRowLink" : "oddRowLink";
                    mainContentHtml.Append(string.Format("<div class={0}>{1}. ", rowclass, index + 1));

                    // Each link names the attachment by URL-encoded document and revision numbers
                    // plus its AttachmentID, so a revision "B 1" is sent as revision=B+1; the
                    // closing div is part of this format string.
                    mainContentHtml.Append(
                        string.Format(
                            "<a href= \"Documents.svc/documents/revision/attachment?number={0}&revision={1}&attID={2}\">{3}</a></div>",
                            Encode(documentRevision.DocumentNumber),
                            Encode(documentRevision.RevisionNumber),
                            attachment.AttachmentID,
                            HttpUtility.HtmlEncode(attachment.DisplayFileName)));

                    index++;
                }
            }
            MainContentHtml.Text = mainContentHtml.ToString();
        }

        /// <summary>
        /// URL-encodes a value for use in the attachment query string.
        /// </summary>
        private static string Encode(string theString)
        {
            return HttpUtility.UrlEncode(theString);
        }
    }
}
