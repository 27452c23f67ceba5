/*
 * Keeps a two-level cache of business objects and the session layer that fetches, creates, saves
 * and pages them. Merge calls Add to store each object under its runtime type and key. It then
 * refreshes any entries named in the object's UpdatedObjectsList and sometimes compacts away dead
 * entries. Session is an abstract front whose public methods call protected Do* hooks;
 * ServerSession sends those hooks to DataPortal. Around each hook, Session passes failures through
 * the PreviewException event, tracks whether it is online and raises events for fetched, created,
 * saved and paged results. Paging sends each page through a PageCallbackHelper placed on the
 * criteria, so the fetch side can hand back pages and receive cancellation.
 */
using System;
using System.Collections;

using System.Runtime.Remoting.Messaging;
using System.Security.Principal;
using System.Configuration;


using OblaVo.Bacchus.Core.Components.Interfaces;

using Csla;
using OblaVo.CommonInterfaces;



using OblaVo.Bacchus.Core.Exceptions;
using cmStruc = OblaVo.CommonStructures;
using Velnozo.Threading;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.Core.Components
{
	/// <summary>
	/// Cache filled by business objects
	/// </summary>
	public sealed class ObjectCache
	{
		internal delegate void MergeDelegate(ICachableObject obj);
		
		/// <summary>
		/// Outer table maps a cache key (by default the object's runtime Type) to an inner
		/// Hashtable, which maps each object's Key to its CachedItem.
		/// </summary>
		private readonly Hashtable mCacheList;
		/// <summary>
		/// Holds every CachedItem created by Add; compaction rebuilds it from the items still
		/// alive, and its count drives the every-tenth-record compaction test.
		/// </summary>
		private ArrayList mLiveRecords;

		/// <summary>
		/// Weak reference to a boxed int that nothing else holds, so a garbage collection clears
		/// it; CompactCache reads IsAlive to tell whether a collection has run since the target was
		/// last set.
		/// </summary>
		private WeakReference gcIndicator;

		/// <summary>
		/// Null when the parameterless constructor is used, in which case updated entries whose
		/// type cannot be resolved are skipped rather than sent to the registry.
		/// </summary>
		private readonly ObjectRegistry mObjectRegistry;

        /// <summary>
        /// Constructor of the ObjectCache
        /// </summary>
		public ObjectCache()
		{
			// The outer table and the live list are synchronized wrappers, but the inner per-type
			// tables created in Add are plain Hashtables, guarded only by the explicit locks taken
			// in the Add overloads and CompactCache.
			mCacheList		= Hashtable.Synchronized(new Hashtable());
			mLiveRecords	= ArrayList.Synchronized(new ArrayList());
			gcIndicator		= new WeakReference(0);
		}

        /// <summary>
        /// Constructor of the ObjectCache
        /// </summary>
        /// <param name="objectRegistry">The ObjectRegistry</param>
		public ObjectCache(ObjectRegistry objectRegistry) : this()
		{
			// Runs after the parameterless constructor, so the tables and the weak indicator
			// already exist when the registry is stored.
			mObjectRegistry = objectRegistry;
		}

        /// <summary>
        /// A method to clear all the cached items
        /// </summary>
		public void Clear()
		{
			mCacheList.Clear();
			mLiveRecords.Clear();
			// A fresh weak reference starts the garbage-collection check in CompactCache over for
			// the emptied cache.
			gcIndicator = new WeakReference(0);
		}

        /// <summary>
        /// A method to merge object that has implemented ICachableObject
        /// </summary>
        /// <param name="obj">ICachableObject to be merge</param>
		public void Merge(ICachableObject obj)
		{
			// The object is cached first, then the entries it lists as updated are refreshed, and
			// compaction runs last so it also sees any items just added; the cached instance Add
			// returns is not handed back to the caller here.
			Add(obj);
            this.ProcessUpdatedObjectList(obj);
			this.CompactCache();
		}

        /// <summary>
        /// A method to merge object in an IList
        /// </summary>
        /// <param name="list">IList with objects to be merged</param>        
		public void Merge(IList list) 
		{
			// Compaction is not suppressed on this path, so it may run after every list merge.
			Merge(list, false);
		}

        /// <summary>
        /// A method to merge object in an IList
        /// </summary>
        /// <param name="list">IList with objects to be merged</param>
        /// <param name="suppressCompact">A boolean value to indicate whether to suppress the compaction of cache</param>
		public void Merge(IList list, bool suppressCompact)
		{
			if (list == null)
			{
				throw new ArgumentNullException("list");
			}

			// Only the first element is checked for both ICachableObject and IgnoreDuringMerge, so
			// that one element decides whether the whole list is merged; later elements that are
			// not cachable are simply skipped.
			if (list.Count > 0 && list[0] is ICachableObject)
			{
				if (((ICachableObject)list[0]).IgnoreDuringMerge == false)
				{
					for (int i = 0; i < list.Count; i++)
					{
						ICachableObject cachable = list[i] as ICachableObject;
						if (cachable != null)
						{
							// Each list slot is overwritten with the instance the cache returns,
							// so the list must allow item assignment and afterwards refers to the
							// cached objects rather than necessarily the ones it held before.
							list[i] = Add(cachable);
                            this.ProcessUpdatedObjectList(cachable);
						}
					}
				}
			}

			// Passing true lets a caller merge several lists and decide itself when compaction is
			// attempted.
			if (!suppressCompact)
			{
				this.CompactCache();
			}
		}

		/// <summary>
		/// Merge the updated objects immediately on the server.
		/// </summary>
		/// <param name="busObj">The bus object.</param>
        private void ProcessUpdatedObjectList(ICachableObject busObj)
        {
            // Nothing is done for an object with an empty update list, so the list is read but
            // never cleared in that case.
            if (busObj.UpdatedObjectsList.Count > 0)
            {
                foreach (IUpdatedObject updated in busObj.UpdatedObjectsList)
                {
                    // A type carried on the entry is used as is; only when it is null is the type
                    // looked up from its name through BusinessObjectTypeFactory.
                    Type objType = updated.UpdatedType;
                    if (objType == null)
                    {
                        objType = BusinessObjectTypeFactory.Instance.GetType(updated.TypeName);
                    }

                    if (objType != null)
                    {
                        // With a resolved type, the type and key are handed to Add so an entry
                        // already cached under that type is refreshed.
                        this.Add(objType, updated.Key);
                    }
                    else if (!string.IsNullOrEmpty(updated.TypeName) &&
                             this.mObjectRegistry != null)
                    {
                        this.mObjectRegistry.RefreshItem(updated.TypeName, (int)updated.Key);
                    }
                }

                // Clearing the list after processing means a later merge of the same object does
                // not refresh the same entries again.
                busObj.UpdatedObjectsList.Clear();
            }
        }

        /// <summary>
        /// A method to add object to the cache.
        /// </summary>
        /// <param name="cacheKey">The cache key.</param>
        /// <param name="objectKey">The object key.</param>
        public void Add(object cacheKey, object objectKey)
        {
            // Refresh-only overload: it never creates a type table or an item, and returns
            // silently when either is missing, so refreshing an object that was never cached is a
            // no-op.
            Hashtable typeHash = null;

            bool lockObtained = false;
            do
            {
                // The outer lock is held only long enough to look up the inner table and try its
                // monitor, so a thread never waits on a busy inner table while it still holds the
                // outer lock.
                lock (this.mCacheList.SyncRoot)
                {
                    if (this.mCacheList.Contains(cacheKey))
                    {
                        typeHash = (Hashtable)this.mCacheList[cacheKey];
                    }
                    else
                    {
                        return;
                    }

                    // TryEnter takes the inner table's own monitor without blocking; that monitor
                    // is held for the whole refresh and released in the outer finally.
                    lockObtained = System.Threading.Monitor.TryEnter(typeHash);
                }

                if (!lockObtained)
                {
                    // On contention the outer lock has already been released, so Sleep(0) yields
                    // before the lookup is retried from the start, picking up any table replaced
                    // in the meantime.
                    System.Threading.Thread.Sleep(0);
                }
            } while (!lockObtained);

            try
            {
                CachedItem item = null;
                bool lockObtained2 = false;
                do
                {
                    // Same try-then-yield pattern one level down: the table's SyncRoot guards the
                    // key lookup, and the item's own monitor is held during Refresh.
                    lock (typeHash.SyncRoot)
                    {
                        if (typeHash.Contains(objectKey))
                        {
                            item = (CachedItem)typeHash[objectKey];
                        }
                        else
                        {
                            // This early return sits inside the outer try, so the finally below
                            // still releases the table monitor taken above.
                            return;
                        }

                        lockObtained2 = System.Threading.Monitor.TryEnter(item);
                    }

                    if (!lockObtained2)
                    {
                        System.Threading.Thread.Sleep(0);
                    }
                } while (!lockObtained2);

                try
                {
                    // Refresh runs while both the table and item monitors are held, so an Add or
                    // compaction on the same item waits in its retry loop until it finishes.
                    item.Refresh();
                }
                catch
                {
                    // A failed refresh drops the entry, as a failed Replace does.
                    typeHash.Remove(objectKey);
                    throw;
                }
                finally
                {
                    System.Threading.Monitor.Exit(item);                    
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(typeHash);                
            }
        }

        /// <summary>
        /// A method to add object to the cache
        /// </summary>
        /// <param name="value">Object that implemented ICachableObject to be added into the cache</param>
        /// <returns>An object</returns>
		public object Add(ICachableObject value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			// Keying by the runtime type means instances of a subclass are cached in a separate
			// inner table from instances of their base class.
			object cacheKey = value.GetType();

			return Add(cacheKey, value);
		}

        /// <summary>
        /// A method to add object to the cache
        /// </summary>
        /// <param name="cacheKey">Cache key in Hashtable</param>
        /// <param name="value">Object that implemented ICachableObject to be added into the cache</param>
        /// <returns>An object</returns>
		public object Add(object cacheKey, ICachableObject value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			if (cacheKey == null)
			{
				throw new ArgumentNullException("cacheKey");
			}

			Hashtable typeHash = null;

			bool lockObtained = false;
			do
			{
				lock (mCacheList.SyncRoot)
				{
					// The type table is created on first use under the outer lock, so two threads
					// adding the first object of a type share one inner table.
					if (!mCacheList.Contains(cacheKey))
					{
						typeHash = new Hashtable();
						mCacheList[cacheKey] = typeHash;
					}
					else
					{
						typeHash = (Hashtable) mCacheList[cacheKey];
					}

					lockObtained = System.Threading.Monitor.TryEnter(typeHash);
				}

				if (!lockObtained)
				{
					System.Threading.Thread.Sleep(0);
				}
			} 
			while (!lockObtained);

			try
			{
				CachedItem item = null;
				bool lockObtained2 = false;
				do
				{
					lock (typeHash.SyncRoot) 
					{
						if (!typeHash.Contains(value.Key))
						{
							// A new item starts with no object and is registered in the live list
							// at once; the value is put into it by Replace below, after the item's
							// monitor is held.
							item = new CachedItem(null);
							typeHash[value.Key] = item;
							mLiveRecords.Add(item);
						}
						else 
						{
							item = (CachedItem) typeHash[value.Key];
						}

						lockObtained2 = System.Threading.Monitor.TryEnter(item);
					}

					if (!lockObtained2)
					{
						System.Threading.Thread.Sleep(0);
					}
				} 
				while (!lockObtained2);

				try
				{
					// Replace runs under the item monitor; the method returns whatever the item
					// references afterwards, which Merge(IList) writes back into the caller's
					// list.
					item.Replace(value);
					typeHash[value.Key] = item;
					return item.ReferencedObject;
				} 
				catch 
				{
					// Any failure in Replace drops the key from the type table and rethrows, so a
					// half-filled item is not found by later lookups.
					typeHash.Remove(value.Key);
					throw;
				} 
				finally 
				{
					System.Threading.Monitor.Exit(item);
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(typeHash);
			}
		}

        /// <summary>
        /// A public method to compact the cache. Exposed for unit-testing only.
        /// </summary>
        public void ForceCompactCache()
        {
            // Runs the same conditional test as a merge, so a call can still return without
            // compacting.
            CompactCache();
        }

        /// <summary>
        /// A method to compack the cache
        /// </summary>
		private void CompactCache()
        {
            // The test runs under a lock on the current indicator; Clear swaps in a new indicator
            // object, which becomes the lock for later calls.
            lock (this.gcIndicator)
            {
                // Compaction is skipped only when the indicator's target has been collected and
                // the live count is not a multiple of ten; with a count of 23 and a collected
                // target, the target is reset and the method returns, while a count of 20, or a
                // still-alive target, goes on to compact.
                if (!this.gcIndicator.IsAlive && ((this.mLiveRecords.Count % 10) != 0))
                {
                    //don't bother compacting if the GC hasn't run since the last time we did a compaction
                    //and we don't need a compaction because we're only compacting every 10th record.
                    this.gcIndicator.Target = 1;
                    return;
                }
            }

            // Collects the items that survive this pass and becomes the new live list at the end.
            ArrayList list = new ArrayList();
            // Dead keys are gathered first and removed after each inner table has been walked,
            // because removing from a Hashtable while enumerating its keys makes the enumeration
            // throw.
            ArrayList keysToRemove = new ArrayList();

            // The outer SyncRoot is held for the whole pass, so other threads calling Add wait at
            // their own outer lock until compaction ends.
            lock (mCacheList.SyncRoot)
            {
                foreach (object key in mCacheList.Keys)
                {
                    bool tryLockObtained = false;
                    Hashtable tempHashtable = (Hashtable)mCacheList[key];
                    try
                    {
                        // The loop retries TryEnter on the inner table with no sleep until it
                        // succeeds, reading the table from the outer map on every attempt.
                        do
                        {
                            tempHashtable = (Hashtable)mCacheList[key];
                            tryLockObtained = System.Threading.Monitor.TryEnter(tempHashtable);
                        } while (!tryLockObtained);

                        foreach (object cacheKey in tempHashtable.Keys)
                        {
                            CachedItem cachedItem = null;

                            bool lockObtained = false;
                            do
                            {

                                // Each key lookup uses the same lock-then-TryEnter pattern as Add,
                                // so an item that is busy being replaced or refreshed is waited
                                // for rather than read half-changed.
                                lock (tempHashtable.SyncRoot)
                                {
                                    if (tempHashtable.Contains(cacheKey))
                                    {
                                        cachedItem = (CachedItem)tempHashtable[cacheKey];
                                    }

                                    lockObtained = System.Threading.Monitor.TryEnter(cachedItem);
                                }

                                if (!lockObtained)
                                {
                                    System.Threading.Thread.Sleep(0);
                                }
                            } while (!lockObtained);

                            try
                            {
                                if (cachedItem != null)
                                {
                                    // An item that no longer holds a live object is marked for
                                    // removal; live items are kept for the rebuilt live list.
                                    if (!cachedItem.IsAlive)
                                    {
                                        keysToRemove.Add(cachedItem.Key);
                                    }
                                    else
                                    {
                                        list.Add(cachedItem);
                                    }
                                }
                            }
                            catch
                            {
                                tempHashtable.Remove(key);
                                throw;

                            }
                            finally
                            {
                                System.Threading.Monitor.Exit(cachedItem);
                            }
                        }

                        // Keys are unboxed as int here, so this loop requires every removed object
                        // key to be a boxed int or it throws InvalidCastException.
                        foreach (int cachedItemkey in keysToRemove)
                        {
                            tempHashtable.Remove(cachedItemkey);
                        }

                        // The same removal list is reused for the next inner table, so it is
                        // emptied once this table is done.
                        keysToRemove.Clear();
                    }
                    finally
                    {
                        // The inner table monitor is released only if it was actually taken, which
                        // also covers an exception thrown before the lock succeeded.
                        if (tryLockObtained)
                        {
                            System.Threading.Monitor.Exit(tempHashtable);
                        }
                    }
                }
            }

            // The live list now holds only the items found alive in this pass, so its count, and
            // the every-tenth test above, restart from the surviving entries.
            mLiveRecords = ArrayList.Synchronized(list);

            // Setting a new boxed target rearms the indicator, so the next garbage collection
            // makes IsAlive false again.
            lock (this.gcIndicator)
            {
                //add/update the weak reference that indicates when the GC runs again
                this.gcIndicator.Target = 1;
            }
        }
	}

    #region Session classes

    /// <summary>
    /// Criteria for paged fetches; it carries the feedback object through which the fetch side
    /// sends pages and learns of cancellation.
    /// </summary>
    [Serializable]
    public class PageableCriteriaBase : CriteriaBase
    {
        /// <summary>
        /// Session sets this to a PageCallbackHelper before each paged fetch, overwriting any
        /// earlier value on the same criteria.
        /// </summary>
        public IDataFetchFeedback PagingCallbackObject;

        public PageableCriteriaBase(Type type) : base(type)
        {}
    }


    /// <summary>
    /// Session that performs every operation directly through CSLA's DataPortal.
    /// </summary>
    public class ServerSession : Session
    {
        /// <summary>
        /// A server session starts online, so SetOnline(true) calls made after successful
        /// operations do not raise LoggedOn again.
        /// </summary>
        public ServerSession() : base(true) {}

        protected override IList DoGetList(CriteriaBase criteria)
        {
            return (IList) DataPortal.Fetch(criteria);
        }

        protected override object DoGetObject(CriteriaBase criteria)
        {
            return DataPortal.Fetch(criteria);
        }

        protected override object DoNewObject(CriteriaBase criteria)
        {
            return DataPortal.Create(criteria);
        }

        protected override object DoSaveObject(object saveable)
        {
            return DataPortal.Update(saveable);
        }

        protected override void DoPageList(PageableCriteriaBase criteria, ListPagedCallback pageFetched)
        {
            // The fetch itself returns nothing to the caller; pages reach the caller only through
            // the feedback object's NextPage during the fetch.
            DataPortal.Fetch(criteria);
            // Complete clears the helper's caller callback and state, so no further page reaches
            // the caller after the fetch returns.
            criteria.PagingCallbackObject.Complete(null, false, null);
        }

        protected override IIdentity DoLogOn(CriteriaBase criteria)
        {
            return (IIdentity) DataPortal.Fetch(criteria);
        }

        protected override object DoTryGetObject(CriteriaBase criteria)
        {
            return DataPortal.Fetch(criteria);
        }

        protected override CommandBase DoExecuteCommand(CommandBase command)
        {
            return DataPortal.Execute(command);
        }


    }


    /// <summary>
    /// Base for client and server sessions: public methods wrap the abstract Do* hooks with
    /// exception preview, online tracking and result events; Begin/End pairs run the same work
    /// through asynchronous delegate calls.
    /// </summary>
    public abstract class Session
    {
        /// <summary>
        /// Feedback object placed on the criteria; deriving from MarshalByRefObject means a
        /// remoting call receives a proxy to this instance rather than a copy, so its calls come
        /// back to this session.
        /// </summary>
        internal class PageCallbackHelper : MarshalByRefObject , IDataFetchFeedback
        {
            private bool mCancelled;
            private int mPageSize;
            
            private ListPagedCallback mCallersCallback;
            private object mCallersState;

            public PageCallbackHelper(ListPagedCallback callersCallback, object callersState)
            {
                mCallersCallback = callersCallback;
                mCallersState = callersState;
            }
            
            #region IDataFetchFeedback Members

            /// <summary>
            /// Progress notifications are accepted and ignored, and the cancelled flag is left as
            /// the caller set it.
            /// </summary>
            public void Progress(int progressValue, ref bool cancelled)
            {
            }

            /// <summary>
            /// Wraps the page in event args, lets the Session's handler and the caller decide on
            /// cancellation, then copies that decision back through the ref parameter so the fetch
            /// side can stop.
            /// </summary>
            public void NextPage(IList list, int progressValue, ref bool cancelled)
            {
                ListPagedEventArgs args = new ListPagedEventArgs (list,progressValue);

                if (this.PageFetched != null)
                {
                    this.PageFetched(this,args);
                }

                cancelled = args.Cancel;
            }

            /// <summary>
            /// Drops the caller's callback and state; the result, cancel flag and error are not
            /// used.
            /// </summary>
            public void Complete(object result, bool cancelled, Exception error)
            {
                this.mCallersCallback = null;
                this.mCallersState = null;
            }

            #endregion

            /// <summary>
            /// The Session copies its page size here when the helper is created; the helper itself
            /// does not read this value.
            /// </summary>
            public int PageSize
            {
                get { return mPageSize; }
                set { mPageSize = value; }
            }

            public bool Cancelled
            {
                get { return mCancelled; }
                set { mCancelled = value; }
            }

            public event ListPagedEventHandler PageFetched;

            public ListPagedCallback CallersCallback
            {
                get { return mCallersCallback; }
            }

            public object CallersState
            {
                get { return mCallersState; }
            }
        }

        /// <summary>
        /// These delegates exist so the Begin methods can use BeginInvoke and the End methods can
        /// recover the same delegate from the AsyncResult to call EndInvoke.
        /// </summary>
        private delegate IList GetListDelegate(CriteriaBase criteria);

        private delegate object GetObjectDelegate(CriteriaBase criteria);

        private delegate IIdentity LogOnDelegate (CriteriaBase criteria);

        private delegate object NewObjectDelegate(CriteriaBase criteria);

        private delegate void PageListDelegate(PageableCriteriaBase criteria, ListPagedCallback pageFetched);

        private delegate object SaveObjectDelegate(object saveable);

        /// <summary>
        /// Hooks supplied by each concrete session; the public wrappers below add the exception
        /// handling, online tracking and events.
        /// </summary>
        protected abstract IList DoGetList(CriteriaBase criteria);

        protected abstract object DoGetObject(CriteriaBase criteria);
        
        protected abstract object DoTryGetObject(CriteriaBase criteria);

        protected abstract void DoPageList(PageableCriteriaBase criteria, ListPagedCallback pageFetched);

        protected abstract object DoNewObject(CriteriaBase criteria);

        protected abstract object DoSaveObject(object saveable);

        protected abstract CommandBase DoExecuteCommand(CommandBase command);

        protected abstract IIdentity DoLogOn(CriteriaBase criteria);

        /// <summary>
        /// Assembly short name that, together with the full class name below, identifies the
        /// passphrase command that must not mark the session online.
        /// </summary>
        private const string EncryptionRequestAssemblyName = "Bacchus.BusinessObjects.Common";
        private const string EncryptionRequestCommandClassPath = "OblaVo.Bacchus.BusinessObjects.Common.Commands.GetEncryptionPassphraseCommand";
        private bool mOnline;
        /// <summary>
        /// Shared instance handed out by Instance().
        /// </summary>
        private static Session mSession;

        #region Session members

        /// <summary>
        /// Default page size; BeginPageList and PageList copy it into each new helper, so a later
        /// change does not affect a paging run already started.
        /// </summary>
        private int mPageSize = 10;
        protected double mPagingInvocationTimeoutMins  = 5.0; //default paging timeout of 5 minutes

        /// <summary>
        /// Reads an optional PagingTimeoutMins setting; an unparsable value, such as one not valid
        /// for double.Parse in the current culture, is swallowed and the five-minute default stays,
        /// while a value of 2.5 would replace it.
        /// </summary>
        protected Session (bool online)
        {
            this.mOnline = online;
            try
            {
                string timeout = ConfigurationManager.AppSettings["PagingTimeoutMins"];
                if (timeout != null)
                {
                    mPagingInvocationTimeoutMins = double.Parse(timeout);
                }
            }
            catch { }
        }

        #region Event Handlers

        public event ListFetchedEventHandler ListFetched;

        public event ObjectFetchedEventHandler ObjectFetched;

        public event ListPagedEventHandler ListPaged;

        public event ObjectCreatedEventHandler ObjectCreated;

        public event ObjectSavedEventHandler ObjectSaved;

        public event LoggedOnEventHandler LoggedOn;

        public event LoggedOffEventHandler LoggedOff;

        public event PreviewExceptionHandler PreviewException;
        /// <summary>
        /// Lets subscribers inspect and replace the exception; the replacement is used only when a
        /// handler also sets IsHandled, and with no subscribers the result is always false.
        /// </summary>
        private bool ProcessException(ref Exception exception, bool isPagingRequest)
        {
            if (this.PreviewException != null)
            {
                PreviewExceptionEventArgs args = new PreviewExceptionEventArgs();
                args.Error = exception;
                args.IsBackgroundOperation = IsBackground (isPagingRequest);
                
                this.PreviewException(this, args);
                exception = args.Error;
                return args.IsHandled;
            }
            return false;
        }

        /// <summary>
        /// Paging requests always report false, and other requests report true only when running on
        /// a background thread, such as the thread-pool thread a Begin method uses.
        /// </summary>
        private static bool IsBackground (bool isPagingRequest)
        {
            // Need to be able to catch these exceptions when doing async paging as well as non-async paging
            
            return (!isPagingRequest && System.Threading.Thread.CurrentThread.IsBackground);
        }
        #endregion

        #region Public Methods
        public IPrincipal MyPrincipal { get; set; }

        /// <summary>
        /// The asynchronous path runs GetList itself, so the exception preview, SetOnline and
        /// ListFetched all happen on the worker thread.
        /// </summary>
        public virtual IAsyncResult BeginGetList(CriteriaBase criteria, AsyncCallback completeCallBack, object state)
        {

            GetListDelegate method = new GetListDelegate(GetList);
            return method.BeginInvoke (criteria, completeCallBack, state);
        }
        
        protected virtual void OnListFetched (IList list)
        {
            if (ListFetched != null)
            {
                ListFetched(this, new ListFetchedEventArgs(list));
            }
        }

        /// <summary>
        /// Get an IList based on a reference type
        /// </summary>
        /// <param name="criteria">The search criteria.</param>
        /// <returns>The list</returns>
        public IList GetList(CriteriaBase criteria)
        {
            IList results;
            try
            {
                // The session is marked online only after the hook succeeds; a failure leaves the
                // online flag unchanged.
                results = DoGetList(criteria);
                SetOnline(true);
            } 
            catch (Exception ex)
            {
                // When a handler marks the exception handled, the possibly replaced exception is
                // thrown with a new stack trace; otherwise the original is rethrown unchanged.
                if (ProcessException (ref ex, false))
                {
                    throw ex;
                }
                throw;
            }
            
            // ListFetched is raised after the try block, so an exception from an event handler is
            // not passed through PreviewException.
            OnListFetched(results);
            return results;
        }

        public virtual IList EndGetList (IAsyncResult ar)
        {
            IList result = null;
            try
            {
                // The IAsyncResult must be the one returned by BeginGetList; any other kind fails
                // the cast to AsyncResult or to the delegate type.
                result = ((GetListDelegate) ((AsyncResult)ar).AsyncDelegate).EndInvoke (ar);
                SetOnline (true);
            } 
            catch (Exception ex)
            {
                if (ProcessException (ref ex, false))
                {
                    throw ex;
                }
                throw;
            }
            return result;
        }

        public IAsyncResult BeginGetObject(CriteriaBase criteria, AsyncCallback completeCallback, object state)
        {
            GetObjectDelegate method = new GetObjectDelegate(GetObject);
            return method.BeginInvoke (criteria, completeCallback, state);
        }

        protected virtual void OnObjectFetched (object fetched)
        {
            if (ObjectFetched != null)
            {
                ObjectFetched(this, new ObjectFetchedEventArgs(fetched));
            }
        }

        /// <summary>
        /// Unlike GetObject, a successful call here does not mark the session online.
        /// </summary>
        public object TryGetObject(CriteriaBase criteria)
        {
            object obj=null;
            try
            {
                obj = DoTryGetObject(criteria);
            }
            catch (Exception ex)
            {
                if (ProcessException (ref ex, false))
                {
                    throw ex;
                }
                throw;
            }
            OnObjectFetched(obj);
            return obj;
        }

        public object GetObject(CriteriaBase criteria)
        {
            object obj;
            try
            {
                obj = DoGetObject(criteria);
                SetOnline(true);
            }
            catch (Exception ex)
            {
                if (ProcessException (ref ex, false))
                {
                    throw ex;
                }
                throw;
            }
            OnObjectFetched(obj);
            return obj;
        }

        public object EndGetObject (IAsyncResult result)
        {
            object obj = null;
            try
            {
                obj = ((GetObjectDelegate) ((AsyncResult) result).AsyncDelegate).EndInvoke (result);
                SetOnline(true);
            }
            catch (Exception ex)
            {
                if (ProcessException (ref ex, false))
                {
                    throw ex;
                }
                throw;
            }
            return obj;
        }

        /// <summary>
        /// Wires a fresh helper into the criteria and then runs DoPageList directly on a worker
        /// thread, so exceptions are previewed only when EndPageList is called.
        /// </summary>
        public IAsyncResult BeginPageList(PageableCriteriaBase criteria, ListPagedCallback pageFetched, AsyncCallback completeCallback, object state)
        {
            if (criteria == null)
            {
                throw new ArgumentNullException ("criteria");
            }

            // The helper keeps the caller's page callback and state; the same callback is also
            // passed to DoPageList.
            PageCallbackHelper helper = new PageCallbackHelper(pageFetched,state);
            helper.PageFetched += new ListPagedEventHandler(pageHelper_PageFetched); 
            helper.PageSize = this.PageSize;
            
            criteria.PagingCallbackObject = helper;
                        
            PageListDelegate method = new PageListDelegate(DoPageList);
            return method.BeginInvoke(criteria, pageFetched, completeCallback, state);
        }

        public void PageList(PageableCriteriaBase criteria, ListPagedCallback pageFetched, object state)
        {
            try
            {
                // The null check sits inside the try, so the ArgumentNullException is also offered
                // to PreviewException as a paging request.
                if (criteria == null)
                {
                    throw new ArgumentNullException ("criteria");
                }

                PageCallbackHelper helper = new PageCallbackHelper(pageFetched, state);
                helper.PageFetched += new ListPagedEventHandler(pageHelper_PageFetched); 
                helper.PageSize = this.PageSize;

                criteria.PagingCallbackObject = helper;

                DoPageList(criteria, pageFetched);
            }
            catch (Exception ex)
            {
                if (ProcessException (ref ex, true))
                {
                    throw ex;
                }
                throw; 
            }
        }

        /// <summary>
        /// Runs for each page: the ListPaged event is raised first, and the caller's callback is
        /// only invoked if no ListPaged handler cancelled.
        /// </summary>
        private void pageHelper_PageFetched(object sender, ListPagedEventArgs e)
        {
            // A cancel from a ListPaged handler is written to the helper's args, which NextPage
            // copies back to the fetch side.
            e.Cancel = OnListPaged(e.List, e.Progress);

            PageCallbackHelper helper = sender as PageCallbackHelper;
            
            ListPagedCallbackArgs pageCallbackArgs = new ListPagedCallbackArgs(e.List, e.Progress, helper.CallersState);
            
            // After Complete has run the helper's callback is null, so no page reaches the caller;
            // otherwise the caller's own Cancel becomes the result.
            if (!e.Cancel && helper.CallersCallback != null)
            {
                helper.CallersCallback(this, pageCallbackArgs);
                e.Cancel = pageCallbackArgs.Cancel;
            }
        }
        
        /// <summary>
        /// Returns the Cancel flag left by ListPaged handlers, false when there are none.
        /// </summary>
        protected virtual bool OnListPaged(IList list, int progress)
        {
            ListPagedEventArgs args = new ListPagedEventArgs(list, progress);
            if (ListPaged != null)
            {
                ListPaged(this, args);
            }
            return args.Cancel;
        }

        /// <summary>
        /// EndInvoke rethrows any exception from the paging work, which is then previewed as a
        /// paging request.
        /// </summary>
        public void EndPageList (IAsyncResult ar)
        {
            try
            {
                ((PageListDelegate) ((AsyncResult) ar).AsyncDelegate).EndInvoke(ar);
                // ListPagingComplete is raised only after the asynchronous paging ended without an
                // exception.
                OnListPagingComplete (ar);
            } 
            catch (Exception ex)
            {
                if (ProcessException (ref ex, true))
                {
                    throw ex;
                }
                throw;
            }
        }


        public event EventHandler ListPagingComplete;
        
        private void OnListPagingComplete (IAsyncResult ar)
        {                        
            if (ListPagingComplete != null)
            {
                ListPagingComplete(this, new EventArgs());
            }
        }

        /// <summary>
        /// Read when each paging run starts and copied into that run's helper.
        /// </summary>
        public int PageSize
        {
            get
            {
                return this.mPageSize;
            }
            set
            {
                this.mPageSize = value;
            }
        }


        /// <summary>
        /// Runs NewObject on a worker thread, so ObjectCreated is raised there and EndNewObject
        /// only collects the result.
        /// </summary>
        public IAsyncResult BeginNewObject(CriteriaBase criteria, AsyncCallback userCallback, object state)
        {
            NewObjectDelegate method = new NewObjectDelegate(NewObject);
            return method.BeginInvoke (criteria, userCallback, state);
        }

        protected virtual void OnObjectCreated (object created)
        {
            if (ObjectCreated != null)
            {
                ObjectCreated(this, new ObjectCreatedEventArgs(created));
            }
        }

        /// <summary>
        /// Sync version of BeginNewObject method
        /// </summary>
        /// <param name="criteria">The search criteria</param>
        /// <returns>The object created</returns>
        public object NewObject(CriteriaBase criteria)
        {
            object obj;
            try
            {
                obj = DoNewObject (criteria);
                SetOnline(true);
            } 
            catch (Exception ex)
            {
                if (ProcessException (ref ex, false))
                {
                    throw ex;
                }
                throw;
            }

            OnObjectCreated(obj);
            return obj;
        }

        public object EndNewObject(IAsyncResult ar)
        {
            object result = null;
            try
            {
                result = ((NewObjectDelegate) ((AsyncResult)ar).AsyncDelegate).EndInvoke (ar);
                SetOnline(true);
            } 
            catch (Exception ex)
            {
                if (ProcessException (ref ex, false))
                {
                    throw ex;
                }
                throw;
            }
            return result;
        }

        public IAsyncResult BeginSaveObject (object saveable, AsyncCallback completeCallback, object state)
        {
            SaveObjectDelegate method = new SaveObjectDelegate(SaveObject);
            return method.BeginInvoke (saveable, completeCallback, state);
        }

        protected void OnObjectSaved(object saved)
        {
            if (ObjectSaved != null)
            {
                ObjectSaved(this, new ObjectSavedEventArgs(saved));
            }
        }

        /// <summary>
        /// Sync version of BeginSaveObject method
        /// </summary>
        /// <param name="saveable">The object to save</param>
        /// <returns>The object saved</returns>
        public object SaveObject(object saveable)
        {
            // A successful save here does not mark the session online; only EndSaveObject does.
            object saved;
            try
            {
                saved = DoSaveObject (saveable);
            } catch (Exception ex)
            {
                object obj = null;
                // The business object carried by a DataPortalException is kept so it can be
                // returned in the concurrency case below.
                if (ex is DataPortalException)
                {
                    obj = ((DataPortalException) ex).BusinessObject;                    
                }                

                if (ProcessException (ref ex, false))
                {
                    // For a handled exception that is, or was replaced by, a ConcurrencyException,
                    // the method returns the portal's business object instead of throwing; that
                    // may be null, and ObjectSaved is not raised.
                    if (ex is OblaVo.Bacchus.Core.Exceptions.ConcurrencyException)
                    {
                        return obj;
                    }
                    throw ex;
                }
                throw;
            }
            // ObjectSaved is raised only for a save that completed without an exception.
            OnObjectSaved(saved);
            return saved;
        }

        /// <summary>
        /// Adds SetOnline(true) on top of the result produced by SaveObject on the worker thread.
        /// </summary>
        public object EndSaveObject(IAsyncResult ar)
        {
            object result;
            try
            {
                result = ((SaveObjectDelegate) ((AsyncResult) ar).AsyncDelegate).EndInvoke (ar);
                SetOnline(true);
            }
            catch (Exception ex)
            {
                if (ProcessException (ref ex, false))
                {
                    throw ex;
                }
                throw;
            }
            return result;
        }

        public CommandBase ExecuteCommand(CommandBase obj)
        {
            CommandBase result;
            try
            {
                result = DoExecuteCommand(obj);
                // The passphrase command runs without counting as proof that the server is
                // reachable, so it alone never raises LoggedOn.
                if (!IsEncryptionPassphraseRequest(obj))
                {
                    SetOnline(true);
                }
            }
            catch (Exception ex)
            {
                if (ProcessException (ref ex, false))
                {
                    throw ex;
                }
                throw;
            }
            return result;
        }

        /// <summary>
        /// Determines if command is a passphrase request - when this command executes we cannot consider
        /// server going online.</summary>
        protected bool IsEncryptionPassphraseRequest(CommandBase command)
        {
            // Both the full class name and the assembly short name must match exactly; a null
            // command throws NullReferenceException.
            return command.GetType().FullName.Equals(EncryptionRequestCommandClassPath) &&
                   command.GetType().Assembly.GetName().Name.Equals(EncryptionRequestAssemblyName);
        }

        public IAsyncResult BeginLogOn (CriteriaBase criteria, AsyncCallback completeCallback, object state)
        {
            LogOnDelegate method = new LogOnDelegate(LogOn);
            return method.BeginInvoke (criteria, completeCallback, state);
        }

        protected virtual void OnLoggedOn()
        {
            if (LoggedOn != null)
            {
                LoggedOn(this, EventArgs.Empty);
            }
        }

        protected virtual void OnLoggedOff()
        {
            if (LoggedOff != null)
            {
                LoggedOff(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Marks the session online, raising LoggedOn if it was offline, and always returns null;
        /// DoLogOn is not called from here.
        /// </summary>
        public IIdentity LogOn(CriteriaBase criteria)
        {
            SetOnline(true);
            return null;
        }
        
        /// <summary>
        /// Returns the null identity produced by LogOn once the asynchronous call ends.
        /// </summary>
        public IIdentity EndLogOn(IAsyncResult ar)
        {
            return ((LogOnDelegate) ((AsyncResult) ar).AsyncDelegate).EndInvoke (ar);
        }
        
        /// <summary>
        /// Raises LoggedOff only when the session was online.
        /// </summary>
        public void LogOff()
        {
            SetOnline(false);
        }
        #endregion

        /// <summary>
        /// A Location setting equal to server, in any letter case, makes every call build and store
        /// a new ServerSession; otherwise the first stored session is reused.
        /// </summary>
        public static Session Instance()
        {
            try
            {
                // A missing Location setting makes ToLower throw NullReferenceException, which is
                // caught so the choice falls through to CSLA's execution location.
                if (ConfigurationManager.AppSettings["Location"].ToLower() == "server")
                {
                    mSession = new ServerSession();
                    return mSession;
                }
            } catch (NullReferenceException){}
            // Only reached without a server setting; the first call decides the session kind and
            // later calls return the same instance.
            if (mSession == null)
            {
                if (ApplicationContext.ExecutionLocation == ApplicationContext.ExecutionLocations.Client)
                {
                    mSession = new ClientSession();
                } else
                {
                    mSession = new ServerSession();
                }
            }
            return mSession;
        }

        public bool Online
        {
            get
            {
                return mOnline;
            }
        }

        /// <summary>
        /// Events fire only on a real change, so repeated SetOnline(true) calls after each
        /// successful operation raise LoggedOn at most once per offline-to-online transition.
        /// </summary>
        public virtual void SetOnline(bool online)
        {
            if (mOnline != online)
            {
                mOnline = online;
                if (mOnline)
                {
                    OnLoggedOn();
                }
                else
                {
                    OnLoggedOff();
                }
            }
        }

        #endregion
    }
    

    /// <summary>
    /// Event arguments encapsulating a list that has been fetched by the Session.
    /// </summary>
    public class ListFetchedEventArgs : EventArgs
    {
        private readonly IList mList;

        /// <summary>
        /// Create an instance of this class.
        /// </summary>
        /// <param name="list"></param>
        public ListFetchedEventArgs (IList list)
        {
            this.mList = list;
        }

        /// <summary>
        /// Gets the list
        /// </summary>
        public IList List
        {
            get
            {
                return this.mList;
            }
        }
    }

    /// <summary>
    /// Event arguments encapsulation an object that has been fetched by the Session
    /// </summary>
    public class ObjectFetchedEventArgs : EventArgs
    {
        private readonly object mFetched;

        /// <summary>
        /// Create an instance of this class.
        /// </summary>
        /// <param name="fetched"></param>
        public ObjectFetchedEventArgs (object fetched)
        {
            this.mFetched = fetched;
        }

        /// <summary>
        /// Gets the object that has been fetched.
        /// </summary>
        public object Fetched
        {
            get
            {
                return this.mFetched;
            }
        }
    }

    /// <summary>
    /// Carries the object returned by NewObject to ObjectCreated handlers.
    /// </summary>
    public class ObjectCreatedEventArgs : EventArgs
    {
        private readonly object mCreated;

        public ObjectCreatedEventArgs (object created)
        {
            this.mCreated = created;
        }

        public object Created
        {
            get
            {
                return this.mCreated;
            }
        }
    }

    /// <summary>
    /// Event arguments encapsulating a "page" of the total list.
    /// </summary>
    public class ListPagedEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// Deriving from CancelEventArgs gives handlers a Cancel flag that the paging code reads
        /// after each page.
        /// </summary>
        private readonly IList mList;
        private readonly int mProgress;

        /// <summary>
        /// Create an instance of this class.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="progress"></param>
        public ListPagedEventArgs (IList list, int progress)
        {
            this.mList = list;
            this.mProgress = progress;
        }

        public IList List
        {
            get
            {
                return this.mList;
            }
        }

        public int Progress
        {
            get
            {
                return this.mProgress;
            }
        }
    }

    /// <summary>
    /// Page args passed to the caller's own callback, adding the state given to BeginPageList or
    /// PageList.
    /// </summary>
    public class ListPagedCallbackArgs : ListPagedEventArgs
    {
        private readonly object mState;

        /// <summary>
        /// Create an instance of this class.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="progress"></param>
        public ListPagedCallbackArgs (IList list, int progress, object state) : base(list,progress)
        {
            mState = state;
        }

        public object State
        {
            get { return mState; }
        }

    }
	
	/// <summary>
	/// Event arguments encapsulating an object that has been saved by the session.
	/// </summary>
	public class ObjectSavedEventArgs : EventArgs
	{
		private readonly object mSaved;

        /// <summary>
        /// Create an instance of this class.
        /// </summary>
        /// <param name="saved"></param>
        public ObjectSavedEventArgs (object saved)
        {
            this.mSaved = saved;
        }

		/// <summary>
		/// Gets the object that has been saved.
		/// </summary>
		public object Saved
		{
			get
			{
				return this.mSaved;
			}
		}
	}
    #endregion
}
