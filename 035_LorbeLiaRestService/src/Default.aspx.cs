using System;
using LorbeLiaRestService.CoreServices.Helpers;
using LorbeLiaRestService.CoreServices.Exceptions;

namespace LorbeLiaRestService
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs the search on a background thread and sends the browser to Waiting.aspx, which
        /// polls until the result exists and then moves on to Results.aspx.
        /// </summary>
        protected void SearchButton_Click(object sender, EventArgs e)
        {
            if (Page.IsValid && Page.IsPostBack)
            {
                // Set by Global or Login; no background query starts without it.
                CustomPrincipal p = (CustomPrincipal)System.Web.HttpContext.Current.Session["UserPrincipal"];

                if (p == null)
                {
                    throw ServiceException.UserNotAuthenticated("Unknown");
                }

                String key = BackgroundTaskController.BeginFetchDocuments(p, DocumentStatus.SelectedValue, SearchTerms.Text);

                // Resets the Waiting page's poll counter so the dots start over for this search.
                Session.Remove("Count");

                //Store the key & query terms in the session so when we get back to the result page
                //we can see what we are looking for.
                Session["SearchKey"] = key;
                Session["Status"] = DocumentStatus.SelectedValue;
                Session["SearchTerms"] = SearchTerms.Text;

                // Results.aspx reads SearchKey, Status and SearchTerms, so they are stored before
                // this redirect ends the request.
                Response.Redirect(ResolveUrl("~/Waiting.aspx") + "?url=" + ResolveUrl("~/Results.aspx"));
            }
        }

        protected void LocateRevisionButton_Click(object sender, EventArgs e)
        {
            if (Page.IsValid && Page.IsPostBack)
            {
                CustomPrincipal p = (CustomPrincipal)System.Web.HttpContext.Current.Session["UserPrincipal"];

                if (p == null)
                {
                    throw ServiceException.UserNotAuthenticated("Unknown");
                }

                String key = BackgroundTaskController.BeginFetchDocumentRevision(p, DocumentNumber.Text, DocumentRevision.Text);

                Session.Remove("Count");

                //Store the key & query terms in the session so when we get back to the result page
                //we can see what we are looking for.
                Session["SearchKey"] = key;
                Session["DocumentNumber"] = DocumentNumber.Text;
                Session["DocumentRevision"] = DocumentRevision.Text;

                // RevisionResults.aspx reads SearchKey, DocumentNumber and DocumentRevision from
                // the session.
                Response.Redirect(ResolveUrl("~/Waiting.aspx") + "?url=" + ResolveUrl("~/RevisionResults.aspx"));
            }
        }
    }
}
