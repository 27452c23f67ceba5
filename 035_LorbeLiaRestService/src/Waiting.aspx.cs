/*
 * Polls once a second through a Refresh header until the background task for the session's
 * SearchKey has a result. It then redirects to the url query parameter if that is a local path,
 * and to Default.aspx otherwise.
 */
using System;

namespace LorbeLiaRestService
{
    public partial class Waiting : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            var url = Server.UrlDecode(Request.QueryString["url"]);
            var searchKey = (String)Session["SearchKey"];

            if (String.IsNullOrEmpty(searchKey))
            {
                Response.Redirect(ResolveUrl("~/Default.aspx"), false);
                return;
            }

            if (BackgroundTaskController.GetResult(new Guid(searchKey)) == null)
            {
                // Default.aspx clears Count before each search, so the dots restart; a count of 1
                // pads "Searching" to 11 characters, which adds two dots.
                int count = Session["Count"] != null ? (int)Session["Count"] : 0;
                count += 1;
                Session["Count"] = count;

                WaitingLabel.Text = "Searching".PadRight(10 + count, '.');
                Response.AddHeader("Refresh", "1");
            }
            else if (IsLocalUrl(url))
            {
                Response.Redirect(url, false);
            }
            else
            {
                Response.Redirect(ResolveUrl("~/Default.aspx"), false);
            }
        }

        /// <summary>
        /// Resolves the URL first, then accepts only paths that start with a single slash, as the
        /// Login page does.
        /// </summary>
        private bool IsLocalUrl(string url)
        {
            if (String.IsNullOrEmpty(url))
            {
                return false;
            }

            string resolved = ResolveUrl(url);
            return resolved.Length > 0 && resolved[0] == '/' &&
                   (resolved.Length == 1 || (resolved[1] != '/' && resolved[1] != '\\'));
        }
    }
}
