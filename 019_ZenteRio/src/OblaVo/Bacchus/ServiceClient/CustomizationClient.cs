using OblaVo.Bacchus.BusinessObjects.Security;
using System;
using System.Collections;

namespace OblaVo.Bacchus.ServiceClient
{
    /// <summary>
    /// Provides access to the remote CustomizationServer.
    /// </summary>
    public class CustomizationClient : IDisposable
    {
        /// <summary>
        /// volatile for the double-checked locking in GetInstance.
        /// </summary>
        private static volatile CustomizationClient instance = null;
        private static object padlock = new object();
        private bool mDisposed = false;

        /// <summary>
        /// Lazily creates one shared client; it holds no server state and resolves the
        /// customization server on every call.
        /// </summary>
        public static CustomizationClient GetInstance()
        {
            if (instance == null)
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new CustomizationClient();
                    }
                }
            }
            return instance;
        }

        private CustomizationClient()
        {
        }

        /// <summary>
        /// Gets the customized name for a module/field/etc. 
        /// </summary>
        /// <param name="path">The path's format is [0-3 taxonomy levels]ModuleCode[0-n field paths] with taxonomy levels delimited by "." and an optinonal "@" separator after the module code</param>
        /// <param name="culture">Culture name can be retrieved from Bacchus.Common.UtilsInformation.GetCultureName</param>
        /// <returns>The Customised name which may just be the same as the original name</returns>
        /// <remarks>This does not work on custom paths</remarks>
        public string GetDisplayPath(string sessionID, string path, string culture)
        {
            // Each call goes through the application server singleton, so it creates that proxy on
            // first use if needed.
            return ApplicationServerClientProxy.DefaultInstance().GetCustomizationServer().GetDisplayPath(sessionID, path, culture);
        }

        /// <summary>
        /// Gets the customized name for a module/field/etc. 
        /// </summary>
        /// <param name="path">The path's format is [0-3 taxonomy levels]ModuleCode[0-n field paths] with taxonomy levels delimited by "." and an optinonal "@" separator after the module code</param>
        /// <param name="culture">Culture name can be retrieved from Bacchus.Common.UtilsInformation.GetCultureName</param>
        /// <param name="isMetadataPath">Whether or not the path is a custom metadata path</param>
        /// <returns>The Customised name which may just be the same as the original name</returns>
        public string GetLabel(string sessionID, string path, string culture, bool isMetadataPath)
        {
            return ApplicationServerClientProxy.DefaultInstance().GetCustomizationServer().GetLabel(sessionID, path, culture, isMetadataPath);
        }

        /// <summary>
        /// Keyed by connection ID instead of session, for callers without a logged-in session.
        /// </summary>
        public string GetLabelNoSession(string connectionID, string path, string culture, bool isMetadataPath)
        {
            return ApplicationServerClientProxy.DefaultInstance().GetCustomizationServer().GetLabelNoSession(connectionID, path, culture, isMetadataPath);
        }

        /// <summary>
        /// Clears the customisation cache for the given connectionString and culture
        /// </summary>
        /// <param name="connectionString">The connection string to clear. If this is null, clear all caches.</param>
        /// <param name="culture">The culture to clear. If this is null, clear for all cultures on this connection string.</param>
        public void ClearCache(string connectionString, string culture)
        {
            ApplicationServerClientProxy.DefaultInstance().GetCustomizationServer().ClearCache(connectionString, culture);
        }

        /// <summary>
        /// Gets the entire customisation cache for the given session and culture
        /// </summary>
        /// <param name="sessionID">The current session id</param>
        /// <param name="culture">The culture to use</param>
        /// <returns>The hashtable containing all customisation values</returns>
        public Hashtable GetCultureCache(string sessionID, string culture)
        {
            return ApplicationServerClientProxy.DefaultInstance().GetCustomizationServer().GetCustomisations(sessionID, culture);
        }

        /// <summary>
        /// Keyed by connection ID instead of session, for callers without a logged-in session.
        /// </summary>
        public Hashtable GetCultureCacheNoSession(string connectionID, string culture)
        {
            return ApplicationServerClientProxy.DefaultInstance().GetCustomizationServer().GetCustomisationsNoSession(connectionID, culture);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dropping the static reference lets the next GetInstance build a fresh client; it has no
        /// other resources to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!mDisposed)
            {
                if (disposing)
                {
                    if (instance != null)
                    {
                        instance = null;
                    }
                }
            }
            mDisposed = true;
        }

        ~CustomizationClient()
        {
            Dispose(false);
        }
    }
}
