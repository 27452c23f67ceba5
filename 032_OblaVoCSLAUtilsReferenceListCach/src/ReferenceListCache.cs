using System;
using System.ComponentModel;
using System.Collections.Generic;
using CSLA;
using OblaVo.CommonInterfaces;
using Velnozo.Threading;
using Velnozo.Threading.ServiceAgentManagement;
using OblaVo.CommonStructures;
using OblaVo.CSLAUtils.Session;
using System.Collections;
using System.Windows.Forms;
using ReadOnlyCollectionBase = CSLA.ReadOnlyCollectionBase;

namespace OblaVo.CSLAUtils.ReferenceListCache
{
    public delegate void MergeDelegate(ReadOnlyCollectionBase list);

    internal delegate void RaiseExceptionDelegate(Exception e);

    /// <summary>
    /// Process-wide cache reached through Instance. The registry never reassigns an entry's
    /// collection, so callers keep the instance they got and later fetches update it through
    /// UpdateCachedList.
    /// </summary>
    public class ReferenceListCache : IDisposable
    {
        public static readonly ReferenceListCache Instance = new ReferenceListCache();
        private readonly ListRegistry mListRegistry;

        #region Private Properties

        private List<Guid> mServiceAgents;
        private readonly AsyncOperation mAsyncOp;
        private bool mDisposed;
        #endregion

        #region Constructor & Destructor

        private ReferenceListCache()
        {
            mListRegistry = new ListRegistry();
            mServiceAgents = new List<Guid>();
            mAsyncOp = AsyncOperationManager.CreateOperation(null);
            // String-keyed lists are fetched by queued background work, which runs only once the
            // work manager is started.
            WorkManager.Instance.Start();
        }

        private ReadOnlyCollectionBase AddNewList(CriteriaBase criteria)
        {
            // ObjectType must be a ReadOnlyCollectionBase with a parameterless constructor, which
            // may be non-public. Otherwise list is null and AddListToCache fails on
            // list.GetType().
            var list = Activator.CreateInstance(criteria.ObjectType, true) as ReadOnlyCollectionBase;
            mListRegistry.AddListToCache(list, false);

            return list;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        /// <param name="completionArgs">The completion arguments.
        /// If this is being retrieved from a UI thread (win/web)
        /// this Argument object should not be null (to avoid a lock)</param>
        /// <returns></returns>
        public ReadOnlyCollectionBase GetList(CriteriaBase criteria, GetListArgs completionArgs)
        {
            if (criteria == null) throw new ArgumentNullException(nameof(criteria));

            //This will set the local variable accordingly, always at the end of this method, you will always get a callback from BeginGetList
            if (completionArgs != null) completionArgs.CompletedSynchronously = true;
            // CompletedSynchronously stays true only when no fetch is started. In that case
            // CompleteCallback is never called.
            ReadOnlyCollectionBase list;
            bool isFetched;
            mListRegistry.RetrieveList(criteria.ObjectType, out list, out isFetched);
            // With AlwaysFetchFromDB, every call starts a new fetch, even while one is already
            // running.
            if (list == null || !isFetched || AlwaysFetchFromDB)
            {
                if (list == null)
                {
                    list = AddNewList(criteria);
                }
                // Don't async on the server.
                if (Session2.Location == "Server" && criteria != null)
                    return (ReadOnlyCollectionBase)Session2.Instance().GetList(criteria);

                //This will set the local variable accordingly, always at the end of this method, you will always get a callback from either BeginGetList or the List fetched event handler below   
                if (completionArgs != null) completionArgs.CompletedSynchronously = false;
                // Marked fetched before the call so concurrent GetList calls for this type don't
                // start a second fetch. It is reset if the call throws, so the next GetList
                // retries.
                mListRegistry.SetListFetched(criteria.ObjectType, true);
                try
                {
                    // The callback travels as the async state. GetListComplete casts it back to
                    // ListFetchedEventHandler.
                    Session2.Instance().BeginGetList(criteria, GetListComplete, completionArgs != null ? completionArgs.CompleteCallback : null);
                }
                catch
                {
                    mListRegistry.SetListFetched(criteria.ObjectType, false);
                    throw;
                }
            }

            return list;
        }

        public ReadOnlyCollectionBase GetList(CriteriaBase criteria)
        {
            return GetList(criteria, null);
        }

        /// <summary>
        /// Implement this method (required by the ServerProxy) to be able to asynchronously fetch lists from database
        /// </summary>
        /// <param name="ar"></param>
        private void GetListComplete(IAsyncResult ar)
        {
            try
            {
                var collection = Session2.Instance().EndGetList(ar);
                MergeDelegate merge = MergeList;
                // Invoke, not BeginInvoke, so the cached list is updated on the UI thread before
                // the caller's handler below runs.
                if (Control != null && Control.InvokeRequired)
                {
                    Control.Invoke(merge, collection); //complete transfer to control thread requires Invoke (not BeginInvoke)
                }
                else merge((ReadOnlyCollectionBase)collection);


                // The handler runs on the completion thread, not the UI thread. If it throws, the
                // error goes through the catch below.
                if (ar.AsyncState != null) (ar.AsyncState as ListFetchedEventHandler)(this, new ListFetchedEventArgs(collection));
            }
            catch (Exception ex)
            {
                // Only a DataPortalException (as the session hands it on, or wrapped) tells which
                // list failed. For other errors the flag stays true, and GetList does not fetch that
                // list again unless AlwaysFetchFromDB is set or the cache is flushed.
                var portalError = ex as DataPortalException ?? ex.InnerException as DataPortalException;
                if (portalError != null)
                    mListRegistry.SetListFetched(portalError.BusinessObject.GetType(), false);

                RaiseExceptionDelegate raiseError = ReRaiseException;
                // Rethrown on the UI thread through BeginInvoke so it reaches the UI's exception
                // handling. Without a Control it is rethrown on the completion thread.
                if (Control != null && Control.InvokeRequired) Control.BeginInvoke(raiseError, ex);
                else raiseError(ex);
            }
        }

        /// <summary>
        /// Implement this method (required by the ServerProxy) to throw exceptions fetching data from database
        /// </summary>
        /// <param name="e"></param>
        private void ReRaiseException(Exception e)
        {
            throw e;
        }

        public ReadOnlyCollectionBase GetCachedList(string listType)
        {
            ReadOnlyCollectionBase list;
            bool isFetched;
            mListRegistry.RetrieveList(listType, out list, out isFetched);

            return list;
        }

        /// <summary>
        /// Retrieves and replaces a list in the reference list cache
        /// </summary>
        /// <param name="criteria"></param>
        public void RefreshList(CriteriaBase criteria)
        {
            if (criteria == null) throw new ArgumentNullException(nameof(criteria));

            bool isFetched;
            ReadOnlyCollectionBase cachedList;
            mListRegistry.RetrieveList(criteria.ObjectType, out cachedList, out isFetched);
            // Fetched synchronously on the calling thread.
            var retrievedList = (ReadOnlyCollectionBase)Session2.Instance().GetList(criteria);
            //No lists at all
            if (retrievedList == null && cachedList == null)
            {
                // Nothing on either side, so an empty placeholder marked unfetched is cached.
                AddNewList(criteria);
            }
            else
            {
                //No sessionList, only database list
                if (cachedList == null)
                    mListRegistry.AddListToCache(retrievedList, true);
                else
                {
                    //Both sessionlist and databaselist -> merge
                    if (retrievedList != null)
                    {
                        // Replace when more than one row came back or the cache holds more rows
                        // than the fetch; otherwise merge. For example: cached 5, fetched 1
                        // replaces; cached 0 or 1, fetched 1 merges; fetched 0 into an empty cache
                        // merges.
                        mListRegistry.UpdateCachedList(
                            retrievedList,
                            (retrievedList.Count > 1) || (cachedList.Count > retrievedList.Count));
                    }
                    else if (retrievedList == null && cachedList != null)
                        //No session nor database lists -> Add criteria basedlist for this type
                        mListRegistry.AddListToCache(cachedList, false);
                }
            }
        }

        public bool Contains(string listName)
        {
            return mListRegistry.Contains(listName);
        }

        /// <summary>
        /// Always replaces the cached contents. Also used as the MergeDelegate marshalled to the UI
        /// thread.
        /// </summary>
        public void MergeList(ReadOnlyCollectionBase list)
        {
            mListRegistry.UpdateCachedList(list, true);
        }

        private void UnregisterPendingServiceAgents()
        {
            foreach (var agentToCancel in mServiceAgents)
            {
                // Agents no longer registered, or of another type, are skipped. The tracking list
                // is cleared regardless.
                var agent = WorkManager.Instance.MyServiceAgentRegistry.Find(agentToCancel) as ReferenceListCacheServiceAgent;
                if (agent != null)
                {
                    WorkManager.Instance.MyServiceAgentRegistry.Remove(agentToCancel);
                    agent.UnRegister();
                }
            }
            mServiceAgents.Clear();
        }

        private ReadOnlyCollectionBase AddNewList(string listTypeName)
        {
            var list = ReferenceListFactory.NewReferenceList(listTypeName);
            // If the factory's result is not a ReadOnlyCollectionBase, null is cached and
            // returned.
            mListRegistry.AddListToCache(listTypeName, list as ReadOnlyCollectionBase, false);

            return list as ReadOnlyCollectionBase;
        }

        public ReadOnlyCollectionBase GetList(string listTypeName)
        {
            return GetList(listTypeName, null);
        }

        public ReadOnlyCollectionBase GetList(string listKey, GetListArgs completionArgs)
        {
            if (string.IsNullOrEmpty(listKey))
                throw new ArgumentNullException(nameof(listKey));
            //This will set the local variable accordingly, always at the end of this method, you will always get a callback from BeginGetList
            if (completionArgs != null) completionArgs.CompletedSynchronously = true;
            ReadOnlyCollectionBase list;
            bool isFetched;
            mListRegistry.RetrieveList(listKey, out list, out isFetched);
            if (list == null || !isFetched || AlwaysFetchFromDB)
            {
                if (list == null)
                {
                    list = AddNewList(listKey);
                }
                //This will set the local variable accordingly, always at the end of this method, you will always get a callback from either BeginGetList or the List fetched event handler below
                if (completionArgs != null) completionArgs.CompletedSynchronously = false;
                // Marked before queuing so repeat calls for the key don't queue duplicates.
                mListRegistry.SetListFetched(listKey, true);
                SubmitPayload(listKey, completionArgs != null ? completionArgs.CompleteCallback : null, true);
            }

            return list;
        }

        /// <summary>
        /// Runs when a queued fetch finishes. The handler always gets ListFetchedEventArgs(null),
        /// on success or failure, so it must read the list from the cache.
        /// </summary>
        private void ListFetchRequestCompleted(object sender, WorkResultArgs args)
        {
            var agent = (ReferenceListCacheServiceAgent)sender;
            try
            {
                if (args.Result is Exception)
                {
                    // Only replace-mode agents reset the flag. Every submit in this class uses
                    // replace mode.
                    if (agent.ReplaceOnMerge) mListRegistry.SetListFetched(agent.ListKey, false);
                    return;
                }

                var col = (ReadOnlyCollectionBase)args.Result;
                mListRegistry.UpdateCachedList(agent.ListKey, col, agent.ReplaceOnMerge);
            }
            finally
            {
                // Handler first. Then the agent is detached and dropped from tracking, so Dispose
                // won't unregister it.
                if (agent.ListFetchedHandler != null) agent.ListFetchedHandler(this, new ListFetchedEventArgs(null));
                agent.WorkCompleted -= ListFetchRequestCompleted;
                WorkManager.Instance.MyServiceAgentRegistry.Remove(agent.Guid);
                mServiceAgents.Remove(agent.Guid);
            }
        }

        /// <summary>
        /// Only keys already cached are refetched; others are skipped. The handler is called once
        /// per submitted key, and a successful result sets IsFetched to true.
        /// </summary>
        public void UpdateLists(string[] args, ListFetchedEventHandler handler)
        {
            foreach (var listKey in args)
            {
                if (Contains(listKey)) SubmitPayload(listKey, handler, true);
            }
        }

        /// <summary>
        /// Queues ReferenceListFactory's GetLookupList with listKey at DBLookupList priority. The
        /// agent's Guid is tracked so Dispose can unregister it while still pending.
        /// </summary>
        private void SubmitPayload(string listKey, ListFetchedEventHandler listFetchedHandler, bool replaceCachedList)
        {
            var agent = new ReferenceListCacheServiceAgent(listKey, WorkManager.Instance.MyServiceAgentRegistry)
            {
                ListFetchedHandler = listFetchedHandler,
                ReplaceOnMerge = replaceCachedList
            };
            agent.WorkCompleted += ListFetchRequestCompleted;
            mServiceAgents.Add(agent.Guid);
            WorkManager.Instance.DoBackgroundWorkQueued(
                RequestPriority.DBLookupList,
                new InstanceWorkMethodProxyContext(ReferenceListFactory, "GetLookupList"),
                agent.Guid,
                new ServiceAgentContext("WorkCompletedCallback"), listKey);
        }

        public void Flush()
        {
            mListRegistry.Flush();
        }



        #endregion

        #region Shared Public Properties

        public Control Control { get; set; }
        public bool InvokeRequired { get; set; }
        public bool AlwaysFetchFromDB { get; set; }
        /// <summary>
        /// Must be set before string-keyed lists are used. Dispose clears it.
        /// </summary>
        public IReferenceListFactory ReferenceListFactory { get; set; }
        #endregion

        #region Dispose
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Managed cleanup happens only on an explicit Dispose. The finalizer path touches no other
        /// objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!mDisposed)
            {
                if (disposing)
                {
                    if (mServiceAgents.Count > 0)
                    {
                        UnregisterPendingServiceAgents();
                    }
                    ReferenceListFactory = null;
                }
            }
            mDisposed = true;
        }

        ~ReferenceListCache()
        {
            Dispose(false);
        }
        #endregion
    }

    /// <summary>
    /// Carries the list key, replace mode and caller's handler from SubmitPayload to
    /// ListFetchRequestCompleted.
    /// </summary>
    class ReferenceListCacheServiceAgent : GenericUIWorkResponseAgent
    {
        private readonly string mListKey;

        #region Constructor

        internal ReferenceListCacheServiceAgent(string listKey, ServiceAgentRegistry registry) : base(registry)
        {
            mListKey = listKey;
        }
        #endregion

        #region Public Properties
        public bool ReplaceOnMerge { get; set; }
        public string ListKey => mListKey;
        public ListFetchedEventHandler ListFetchedHandler { get; set; }
        #endregion
    }
}
