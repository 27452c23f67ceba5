using System;
using System.Web;
using System.Web.SessionState;

namespace LorbeLiaRestService
{
    /// <summary>
    /// Gives the .svc requests the ASP.NET session (the document service reads the signed-in user
    /// from it): Mono's .svc handler, unlike .NET's in ASP.NET compatibility mode, does not ask for
    /// session state, so it is wrapped in a handler that does.
    /// </summary>
    public class ServiceSessionStateModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.PostMapRequestHandler += delegate
            {
                HttpContext context = application.Context;
                if (context.Handler != null && !(context.Handler is IRequiresSessionState)
                    && context.Request.CurrentExecutionFilePath.EndsWith(".svc", StringComparison.OrdinalIgnoreCase))
                {
                    context.Handler = new SessionHandler(context.Handler);
                }
            };
        }

        public void Dispose()
        {
        }

        private class SessionHandler : IHttpHandler, IRequiresSessionState
        {
            private readonly IHttpHandler mHandler;

            public SessionHandler(IHttpHandler handler)
            {
                mHandler = handler;
            }

            public bool IsReusable
            {
                get { return false; }
            }

            public void ProcessRequest(HttpContext context)
            {
                mHandler.ProcessRequest(context);
                if (context.Items[DocumentServiceHostFactory.OwnResponseKey] != null)
                {
                    context.Response.SuppressContent = false;
                }
            }
        }
    }
}
