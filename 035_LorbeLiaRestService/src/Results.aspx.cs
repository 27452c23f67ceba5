/*
 * Shows the outcome of a keyword document search started from Default.aspx. It looks up the
 * background task by the SearchKey kept in session. It then renders an expiry notice, an encoded
 * error, or a numbered list of documents into the MainContentHtml literal, using the status and
 * search terms also kept in session for the summary line. Documents with attachments become links
 * to the documents service.
 */
using System;
using System.Text;
using System.Web;
using LorbeLiaRestService.CoreServices.DataContracts.Documents;
using LorbeLiaRestService.Documents.Helpers;

namespace LorbeLiaRestService
{
    public partial class Results : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            var searchKey = Session["SearchKey"] == null ? String.Empty : (String)Session["SearchKey"];

            if (String.IsNullOrEmpty(searchKey))
            {
                // Redirect with false does not end the response, so the return stops the rest of
                // the page logic.
                Response.Redirect(ResolveUrl("~/Default.aspx"), false);
                return;
            }

            StringBuilder mainContentHtml = new StringBuilder();

            BackgroundTaskResult r = BackgroundTaskController.GetResult(new Guid(searchKey));

            // Null covers both an entry removed after its one-minute cache lifetime and a task
            // that has not finished; Waiting.aspx sends users here only once a result exists.
            if(r == null)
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
                // ToString includes the exception's type and stack trace, not just its message;
                // the text is HTML-encoded before being written.
                MainContentHtml.Text = string.Format("<b>There was an error {0}</b>", HttpUtility.HtmlEncode(result.ToString()));
                return;
            }

            // For a key made by BeginFetchDocuments, any value that is not an exception is the
            // DocumentContract array stored by FetchDocuments.
            DocumentContract[] theDocs = result as DocumentContract[];
            string url = ResolveUrl("~/Default.aspx");
            mainContentHtml.Append(string.Format("<a href=\"{0}\">&lt;&lt; Back</a><br/>", url));

            if (theDocs.Length == 0)
            {
                mainContentHtml.Append("<p>There were no results for the specified criteria</p>");
            }
            else
            {
                int viableDocumentCount = theDocs.Length;

                string selectedDocumentStatus = (string)Session["Status"];
                string searchTerms = (string)Session["SearchTerms"];

                // The wording lists the body among the searched fields only when full-text body
                // search is enabled; a count of 1 drops the plural s.
                mainContentHtml.Append(
                    string.Format("<p>Q-Pulse found {0} {1} document{2} whose number, title{3} contained the criteria \"{4}\".<br/>",
                    viableDocumentCount,
                    HttpUtility.HtmlEncode(selectedDocumentStatus),
                    (viableDocumentCount == 1 ? String.Empty : "s"),
                    DocumentConditionBuilder.IsDocumentBodyFullTextEnabled() ? ", keywords or body " : " or keywords ",
                    HttpUtility.HtmlEncode(searchTerms)));

                int index = 0;

                foreach (DocumentContract doc in theDocs)
                {
                    // Rows alternate classes starting with evenRowLink at index 0, while the
                    // visible number is index + 1, so the first row reads "1. ".
                    string rowclass = index % 2 == 0 ? "evenRowLink" : "oddRowLink";
                    mainContentHtml.Append(string.Format("<div class={0}>{1}. ", rowclass, index + 1));

                    string text = string.Format("{0} - {1} ({2} attachment{3})", HttpUtility.HtmlEncode(doc.DocumentNumber), HttpUtility.HtmlEncode(doc.Title), doc.Attachments.Length, doc.Attachments.Length == 1 ? "" : "s");

                    if (doc.Attachments.Length == 0)
                    {
                        mainContentHtml.Append(text);
                    }
                    else
                    {

                        // For example, status "Active" and number "AB 12" give the href
                        // Documents.svc/documents/active/attachment?number=AB+12, because
                        // UrlEncode turns a space into a plus; the link text was already
                        // HTML-encoded when it was built.
                        mainContentHtml.Append(
                        string.Format(
                            "<a href= \"Documents.svc/documents/{0}/attachment?number={1}\">{2}</a>",
                            HttpUtility.HtmlAttributeEncode(doc.DocumentStatus.ToLowerInvariant()),
                            Encode(doc.DocumentNumber),
                            text));
                    }

                    mainContentHtml.Append("</div>");

                    index++;
                }
            }

            MainContentHtml.Text = mainContentHtml.ToString();
        }
        
        /// <summary>
        /// URL-encodes a value for use in a query string.
        /// </summary>
        private static string Encode(string theString)
        {
            return HttpUtility.UrlEncode(theString);
        }
    }
}
