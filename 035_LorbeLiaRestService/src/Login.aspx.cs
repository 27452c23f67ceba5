/*
 * Sets the session's CustomPrincipal and sends the user back to the page they asked for. On load
 * it first tries anonymous credentials from app settings. In Windows authentication mode it then
 * tries the authenticated Windows identity with an empty password. Each success stores the
 * principal in Session["UserPrincipal"], which Global checks on later requests. The button handler
 * validates typed credentials and reports remaining attempts on failure. Every redirect target
 * passes through IsLocalUrl, with Default.aspx as the fallback.
 */
using System;
using System.Security.Principal;
using System.Web;
using LorbeLiaRestService.CoreServices.Helpers;
using ServiceSession = LorbeLiaRestService.CoreServices.Helpers.ServiceSession;
using OblaVo.Bacchus.Security.Common;
using System.Configuration;
using LorbeLiaRestService.CoreServices.Exceptions;
using System.Threading;

namespace LorbeLiaRestService
{
    public partial class Login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            WindowsPrincipal principal = HttpContext.Current.User as WindowsPrincipal;
            var anonymousUsername =  ConfigurationManager.AppSettings["AnonymousUser"];
            var anonymousPassword = ConfigurationManager.AppSettings["AnonymousPassword"];

            // Both settings must be non-empty; otherwise anonymous login is skipped entirely.
            if (!string.IsNullOrEmpty(anonymousUsername) && !string.IsNullOrEmpty(anonymousPassword))
            {
                var requestUrl = Request.QueryString["requesturl"];

                if (CoreServices.Helpers.ServiceSession.UserIsValid(anonymousUsername, anonymousPassword, true))
                {
                    // OverrideWindowsAuthentication is set to match the true passed to UserIsValid
                    // just above.
                    var anonymousPrincipal = new CustomPrincipal(anonymousUsername, anonymousPassword) { OverrideWindowsAuthentication = true };
                    Session["UserPrincipal"] = anonymousPrincipal;

                    if (String.IsNullOrEmpty(requestUrl) || !IsLocalUrl(ResolveUrl(requestUrl)))
                    {
                        Response.Redirect(ResolveUrl("~/Default.aspx"), false);
                    }
                    else
                    {
                        Response.Redirect(ResolveUrl(requestUrl), false);
                    }
                    // Redirect with false does not end the response, so this return keeps the
                    // Windows branch below from also running.
                    return;
                }
            }

            if (principal != null && ServiceSession.CurrentAuthenticationMode() == AuthenticationMode.Windows && principal.Identity.IsAuthenticated)
            {
                // Stored before validation; the user name is then read back through its
                // CustomIdentity for the check.
                Session["UserPrincipal"] = new CustomPrincipal(principal.Identity.Name, null);

                var requestUrl = Request.QueryString["requesturl"];
                var customPrincipal = Session["UserPrincipal"] as CustomPrincipal;
                var userName = ((CustomIdentity)customPrincipal.Identity).UserName;
                // Validated with an empty password; if this fails, no redirect happens and the
                // login form is rendered.
                if (CoreServices.Helpers.ServiceSession.UserIsValid(userName, String.Empty))
                {
                    if (String.IsNullOrEmpty(requestUrl) || !IsLocalUrl(ResolveUrl(requestUrl)))
                    {
                        Response.Redirect(ResolveUrl("~/Default.aspx"),false);
                    }
                    else
                    {
                        Response.Redirect(ResolveUrl(requestUrl), false);
                    }
                }
            }
        }

        protected void LoginButton_Click(object sender, EventArgs e)
        {
            var username = UserNameTextBox.Text;
            var password = PasswordTextBox.Text;
            var principal = HttpContext.Current.User as WindowsPrincipal;
            AuthenticationMode mode = ServiceSession.CurrentAuthenticationMode();
            // Windows mode needs both a WindowsPrincipal on the request and the configured Windows
            // mode; the flag is passed to UserIsValid and copied into the principal.
            var isWindowsMode = principal != null && mode == AuthenticationMode.Windows;

            // If either field is empty, validation is skipped and control falls through to the
            // redirect check below.
            if (!String.IsNullOrEmpty(username) && !String.IsNullOrEmpty(password))
            {
                if (CoreServices.Helpers.ServiceSession.UserIsValid(username, password, isWindowsMode))
                {
                    CustomValidator1.IsValid = true;

                    //From here on, pass this principal around to authenticate current user according to this session
                    Thread.CurrentPrincipal = new CustomPrincipal(username, password) { OverrideWindowsAuthentication = isWindowsMode ? true : false };

                    //Set the session principal to the custom principal.
                    Session["UserPrincipal"] = Thread.CurrentPrincipal as CustomPrincipal;
                }
                else
                {
                    CustomValidator1.IsValid = false;

                    // A null count leaves the validator's existing message; zero or less shows the
                    // lock-out text. For example, 2 gives "Username or Password invalid.<br/>2
                    // login attempts remaining."
                    int? attemptsLeft = ServiceSession.LoginAttemptsLeft();

                    if (attemptsLeft != null)
                    {
                        CustomValidator1.ErrorMessage = attemptsLeft > 0
                                                           ? "Username or Password invalid." + "<br/>" +
                                                             attemptsLeft + " login attempts remaining."
                                                           : "User is locked out. Please contact system administrator.";
                    }
                    return;
                }
            }

            // The redirect below happens only when Thread.CurrentPrincipal is a CustomPrincipal,
            // as the success branch sets it; otherwise the page re-renders.
            var requestUrl = Request.QueryString["requesturl"];
            

            // If it's a windows session and login via the UI succeeded
            // or its an aspnet session and login via the UI succeeded
            if (Thread.CurrentPrincipal is CustomPrincipal) 
            {
                if (!String.IsNullOrEmpty(requestUrl) && IsLocalUrl(ResolveUrl(requestUrl)))
                {
                    Response.Redirect(ResolveUrl(requestUrl));
                    return;
                }

                // Used when requesturl is missing or not local.
                Response.Redirect(ResolveUrl("~/Default.aspx"));
            }
        }

        private static bool IsLocalUrl(string url)
        {
            return !String.IsNullOrEmpty(url) && url[0] == '/' &&
                   (url.Length == 1 || (url[1] != '/' && url[1] != '\\'));
        }
    }
}
