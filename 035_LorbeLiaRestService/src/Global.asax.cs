/*
 * Handles application-wide events. The message of an unhandled error is saved in the session for
 * the Error page. After session state is acquired, each request either gets a user principal or is
 * sent to the login page. Requests that carry UserName and Password headers get a CustomPrincipal
 * built from those headers, while requests from one specific User-Agent take the authenticated
 * Windows identity instead.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Routing;
using System.Security.Principal;
using LorbeLiaRestService.CoreServices.Helpers;

namespace LorbeLiaRestService
{
        public class Global : System.Web.HttpApplication {

            protected void Application_Start(object sender, EventArgs e)
            {
            }

            protected void Session_Start(object sender, EventArgs e)
            {
            }

            protected void Application_BeginRequest(object sender, EventArgs e)
            {
            }

            protected void Application_AuthenticateRequest(object sender, EventArgs e)
            {
            }

            protected void Application_Error(object sender, EventArgs e)
            {
                // The Error page shows what is left here.
                Exception error = Server.GetLastError();
                if (error != null && Context.Session != null)
                {
                    // GetBaseException gives the innermost exception; its message is HTML-encoded
                    // here because the Error page writes it without encoding.
                    Session["Error"] = HttpUtility.HtmlEncode(error.GetBaseException().Message);
                }
            }

            protected void Session_End(object sender, EventArgs e)
            {
            }

            protected void Application_End(object sender, EventArgs e)
            {
            }

            public Global()
        {
            // PostAcquireRequestState runs after session state is loaded, and the handler needs
            // that state to read and write Session.
            PostAcquireRequestState += Global_AcquireRequestState;
        }

            void Global_AcquireRequestState(object sender, EventArgs e)
        {
            bool isSessionAvailable = false;

            if (HttpContext.Current.Session != null)
            {
                isSessionAvailable = true;
            }

            if (isSessionAvailable)
            {
                System.Collections.Specialized.NameValueCollection headers = System.Web.HttpContext.Current.Request.Headers;

                // This is an exact, case-sensitive match on the whole header value; that one agent
                // skips header credentials and the login redirect.
                if (headers["User-Agent"] != "Windows-Search (Windows NT 6.1)")
                {
                    if (headers["UserName"] != null && headers["Password"] != null)
                    {
                        string username = headers["UserName"];
                        string password = headers["Password"];

                        // Header credentials replace any session principal on every request that
                        // sends them.
                        Session["UserPrincipal"] = new CustomPrincipal(username, password);
                        HttpContext.Current.User = Session["UserPrincipal"] as CustomPrincipal;
                    }

                    // If the session is null, redirect unless the user is already on the login page.
                    if (Session["UserPrincipal"] == null && Request.Path.IndexOf("/Login.aspx") < 0 && Request.Path.IndexOf("/Error.aspx") < 0)
                    {
                        // The Login and Error pages are exempt so the redirect cannot loop; a
                        // throwaway Page is built only to call ResolveUrl on the raw URL, which
                        // becomes requesturl so Login can return to it.
                        System.Web.UI.Page page = new System.Web.UI.Page();
                        var urlForRequest = page.ResolveUrl(Request.RawUrl);
                        Response.Redirect(string.Format("~/Login.aspx?requesturl={0}", urlForRequest));
                    }
                }
                else
                {
                    WindowsPrincipal defaultUser = HttpContext.Current.User as WindowsPrincipal;

                    if (defaultUser != null && defaultUser.Identity.IsAuthenticated)
                    {
                        // No password is kept; the Windows name alone identifies the user.
                        Session["UserPrincipal"] = new CustomPrincipal(defaultUser.Identity.Name, null);
                    }
                }
            }
        }
    }
}
