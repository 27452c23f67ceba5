// Stands in for CSLA .NET's Csla.ApplicationContext, written from the calls this product makes.
using System;
using System.Collections.Specialized;
using System.Web;

namespace Csla
{
    /// <summary>
    /// Context values kept per request in a web application and per thread elsewhere.
    /// </summary>
    public static class ApplicationContext
    {
        public enum ExecutionLocations
        {
            Client,
            Server
        }

        [ThreadStatic]
        private static HybridDictionary mClientContext;

        public static HybridDictionary ClientContext
        {
            get
            {
                HttpContext web = HttpContext.Current;
                if (web == null)
                    return mClientContext ?? (mClientContext = new HybridDictionary());
                HybridDictionary context = web.Items["Csla.ClientContext"] as HybridDictionary;
                if (context == null)
                    web.Items["Csla.ClientContext"] = context = new HybridDictionary();
                return context;
            }
        }

        /// <summary>
        /// The data portal runs in process, so code always runs where the client runs.
        /// </summary>
        public static ExecutionLocations ExecutionLocation
        {
            get { return ExecutionLocations.Client; }
        }
    }
}
