/*
 * Shows, once, the message that Application_Error left in the session and then clears it; with no
 * message it shows a generic notice.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

namespace LorbeLiaRestService
{
    public partial class Error : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Object error = Session["Error"];

            if (error != null)
            {
                Session.Remove("Error");
                // The stored text was already HTML-encoded by Application_Error, so it is written
                // as is.
                Response.Write(string.Format("<b>{0}</b>", error));
            }
            else
            {
                Response.Write("<b>There was an error on the server </b>");
            }
        }
    }
}
