/*
 * A process-wide singleton that forwards cache lookups and writes to the general cache server. It
 * keeps no cached data itself: each call fetches the server through the shared
 * ApplicationServerClientProxy default instance. Disposing clears the static reference, so the
 * next GetInstance builds a fresh client.
 */
using System;

namespace OblaVo.Bacchus.ServiceClient
{
    /// <summary>
    /// Provides access to the remote GeneralCacheServer.
    /// </summary>
    public sealed class GeneralCacheClient : IDisposable
    {
        private static volatile GeneralCacheClient instance;
        private static object padlock = new object();
        private bool mDisposed = false;


        /// <summary>
        /// Double-checked locking: the volatile field lets later callers skip the lock, and the
        /// second null test inside the lock stops two racing threads from both constructing.
        /// </summary>
        public static GeneralCacheClient GetInstance()
        {
            if (instance == null)
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new GeneralCacheClient();
                    }
                }
            }
            return instance;
        }

        public static void DisposeInstance()
        {
            lock (padlock)
            {
                if (instance != null)
                {
                    // Dispose(true) nulls the static field, so no assignment is needed here.
                    instance.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!mDisposed)
            {
                if (disposing)
                {
                    // Only the explicit path clears the singleton; the finalizer passes false and
                    // leaves it alone.
                    if (instance != null)
                    {
                        instance = null;
                    }
                }
            }
            mDisposed = true;
        }

        ~GeneralCacheClient()
        {
            Dispose(false);
        }

        private GeneralCacheClient()
        {

        }

        public bool Contains(string key)
        {
            return ApplicationServerClientProxy.DefaultInstance().GetGeneralCacheServer().Contains(key);
        }

        public void Add(string key, object val)
        {
            ApplicationServerClientProxy.DefaultInstance().GetGeneralCacheServer().Add(key, val);
        }

        public object GetVal(string key)
        {
            return ApplicationServerClientProxy.DefaultInstance().GetGeneralCacheServer().GetVal(key);
        }
    }
}
