/*
 * Runs document queries on separate threads and lets later requests pick up the outcome by a Guid
 * key. A Begin method registers the key with a null placeholder, starts a thread that calls the
 * matching Fetch method, and returns the key as a string. The Fetch method stores either the query
 * result or the thrown exception through AddResult. AddResult also puts the result in the ASP.NET
 * cache with a one-minute absolute expiry, and the cache's removal callback then drops the key
 * from the shared dictionary, so a finished result disappears about a minute after it is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Threading;
using LorbeLiaRestService.CoreServices.Helpers;
using LorbeLiaRestService.Documents.Helpers;

/// <summary>
/// Wraps a finished task's outcome so that a completed task can be told apart from the null
/// placeholder; value holds whatever the Fetch method produced, including an exception.
/// </summary>
public class BackgroundTaskResult
{
    public BackgroundTaskResult(object _value)
    {
        value = _value;
    }

    public Object value { get; set; }
}
public static class BackgroundTaskController
{
    /// <summary>
    /// Returns null both while the task is still running and after the key has been removed, so
    /// callers cannot tell those two cases apart through this call alone.
    /// </summary>
    public static BackgroundTaskResult GetResult(Guid id)
    {
        lock (mRunningProcesses)
        if (mRunningProcesses.ContainsKey(id))
        {
            return mRunningProcesses[id];
        }
        else
        {
            return null;
        }
    }

    public static void AddRunningProcess(Guid id)
    {
        // The null value marks the task as running, and GetResult reports it as not yet finished.
        lock (mRunningProcesses) mRunningProcesses[id] = null;
    }

    public static void AddResult(Guid id, object value)
    {
        BackgroundTaskResult result = new BackgroundTaskResult(value);
        lock (mRunningProcesses) mRunningProcesses[id] = result;

        // The cache key is the Guid's string form, which CachedItemRemoved parses back;
        // TimeSpan.Zero means no sliding expiration, so the entry lasts one minute from now
        // however often it is read.
        HttpRuntime.Cache.Add(
            id.ToString(),
            result,
            null,
            DateTime.Now.AddMinutes(1),
            TimeSpan.Zero,
            System.Web.Caching.CacheItemPriority.Normal,
            new System.Web.Caching.CacheItemRemovedCallback(CachedItemRemoved));
    }

    /// <summary>
    /// Called by the cache for any removal reason, including expiry; removing a key that is already
    /// gone does nothing.
    /// </summary>
    private static void CachedItemRemoved(string cacheKey, object sender, System.Web.Caching.CacheItemRemovedReason e)
    {
        // Remove from in memory objects.
        lock (mRunningProcesses) mRunningProcesses.Remove(new Guid(cacheKey));
    }

    public static void RemoveResult(Guid id)
    {
        // Only the dictionary entry goes; the cache entry stays until it expires, and its callback
        // then finds nothing to remove.
        lock (mRunningProcesses) mRunningProcesses.Remove(id);
    }

    public static String BeginFetchDocuments(CustomPrincipal principal, string status, string keywords)
    {
        Guid id = System.Guid.NewGuid();
        ThreadStart starter = () => FetchDocuments(principal, id, status, keywords);
        
        // Registered before the thread starts so the null placeholder cannot overwrite the result
        // of a thread that finishes quickly.
        AddRunningProcess(id);

        Thread thread = new Thread(starter);
        thread.Start();
        return id.ToString();
    }

    public static void FetchDocuments(CustomPrincipal principal, Guid key, string status, string keywords)
    {
        try
        {
            // The session wraps the query so it runs for the caller's principal on this new
            // thread; AddResult runs before the session is disposed.
            using (new ServiceSession(principal))
            {
                DocumentFetcher fetcher = new DocumentFetcher();
                LorbeLiaRestService.CoreServices.DataContracts.Documents.DocumentContract[] results = fetcher.QueryDocumentsList(status, keywords);
                AddResult(key, results);
            }
        }
        catch (Exception ex)
        {
            // A failure is stored as the result instead of escaping the thread, and the result
            // pages detect it with an is Exception check.
            AddResult(key, ex);
        }
    }

    public static String BeginFetchDocumentRevision(CustomPrincipal principal, string documentNumber, string revisionNumber)
    {
        Guid id = System.Guid.NewGuid();
        ThreadStart starter = () => FetchDocumentRevision(principal, id, documentNumber, revisionNumber);
        
        AddRunningProcess(id);

        Thread thread = new Thread(starter);
        thread.Start();
        return id.ToString();
    }

    public static void FetchDocumentRevision(CustomPrincipal principal, Guid key, string documentNumber, string revisionNumber)
    {
        try
        {
            using (new ServiceSession(principal))
            {
                DocumentFetcher fetcher = new DocumentFetcher();
                LorbeLiaRestService.CoreServices.DataContracts.Documents.DocumentContract result = fetcher.QueryDocumentRevision(documentNumber, revisionNumber);
                AddResult(key, result);
            }
        }
        catch (Exception ex)
        {
            AddResult(key, ex);
        }
    }

    /// <summary>
    /// Shared by all requests and worker threads; every access locks on the dictionary itself.
    /// </summary>
    static Dictionary<Guid, BackgroundTaskResult> mRunningProcesses = new Dictionary<Guid, BackgroundTaskResult>();
}
