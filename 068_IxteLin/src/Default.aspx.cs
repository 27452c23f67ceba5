/*
 * Sends every request for this page on to the static documentation page instead of rendering it.
 */
using System;

namespace IxteLin
{
    public class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Redirect("~/Docs/index.htm");
        }
    }
}
