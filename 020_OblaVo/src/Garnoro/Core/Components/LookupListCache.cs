/*
 * Caches lookup lists by name and fills them in the background. GetList hands back the cached list
 * object at once, creating an empty instance through ReferenceListFactory when the name is new. If
 * the list is unfetched or AlwaysFetchFromDB is set, it also queues low-priority work that calls
 * ReferenceListFactory.GetList. When that work finishes, ListFetchWorkCompleted puts the result
 * into the cached instance, raises LookupListUpdated and drops the service agent. Until then the
 * agent's Guid is tracked so that Dispose can unregister agents still pending.
 */
using System.ComponentModel;
using System;
using System.Collections;
using Velnozo.Threading.ServiceAgentManagement;
using System.Collections.Generic;
using OblaVo.Bacchus.Core.Components.Interfaces;
using OblaVo.CommonStructures;
using OblaVo.Bacchus.Core.Components;
using OblaVo.CommonInterfaces;
using Velnozo.Threading;

namespace OblaVo.Bacchus.Core.Components
{
    public class LookupListCache : IDisposable
    {
        private readonly ListStore mListStore;
        private bool mAlwaysFetchFromDB = false;        
        /// <summary>
        /// Guids of agents whose fetch has been queued but has not yet completed.
        /// </summary>
        private List<Guid> mServiceAgents;
        private readonly AsyncOperation mAsyncOp;
        private bool mDisposed;

        private LookupListCache()
        {
            mListStore = new ListStore();
            mServiceAgents = new List<Guid>();
            mAsyncOp = AsyncOperationManager.CreateOperation(null);
            // Lists are fetched by queued background work, which runs only once the work manager is started.
            WorkManager.Instance.Start();
        }

        public event LookupListUpdatedEventHandler LookupListUpdated;		

		public ICachableLookupList GetList(string listName)
        {
            return GetList(listName, new FetchLookupListArgs());
        }

        /// <summary>
        /// Example: the first call for a new name creates an empty list and stores it unfetched,
        /// then marks it fetched and queues a fetch. It returns the empty list with
        /// CompletedSynchronously false. A second call before the fetch ends finds the entry
        /// fetched and returns the same object without queueing again.
        /// </summary>
        public ICachableLookupList GetList(string listName, FetchLookupListArgs args)
        {
            if (listName == null)
            {
                throw new ArgumentNullException("listName");
            }

            if (args != null)
            {
                args.CompletedSynchronously = true;
            }

            ICachableLookupList list;
            bool isFetched;

            mListStore.RetrieveList(listName, out list, out isFetched);
            if (list == null || !isFetched || mAlwaysFetchFromDB)
            {
                if (list == null)
                {
                    list = AddNewListInstanceToCache(listName);
                }

                if (args != null)
                {
                    args.CompletedSynchronously = false;
                }
                
                // Marking the entry fetched before the work is queued stops repeated calls from
                // queueing duplicate fetches; a failed replace fetch resets the flag to false.
                mListStore.SetListFetched(listName, true);
                SubmitPayload(listName, true);
            }

            return list;
        }

        private void SubmitPayload(string listKey, bool replaceCachedList)
        {
            ServiceAgent agent = new LookupListCacheServiceAgent(listKey, WorkManager.Instance.MyServiceAgentRegistry)
            {
                ReplaceOnMerge = replaceCachedList
            };
            agent.WorkCompleted += ListFetchWorkCompleted;

            mServiceAgents.Add(agent.Guid);

            // The work item invokes GetList on ReferenceListFactory.Instance with listKey as its
            // one argument. The result is routed back to the agent with this Guid through its
            // method named WorkCompletedCallback.
            WorkManager.Instance.DoBackgroundWorkQueued(RequestPriority.Low, new InstanceWorkMethodProxyContext(ReferenceListFactory.Instance, "GetList"), agent.Guid,
                new ServiceAgentContext("WorkCompletedCallback"), new object[] { listKey});
        }

        /// <summary>
        /// Runs for both outcomes. An Exception result resets the entry to unfetched when the
        /// request was a replace, so the next GetList retries. A null result leaves the cache as it
        /// is.
        /// </summary>
        private void ListFetchWorkCompleted(object sender, WorkResultArgs args)
        {
            LookupListCacheServiceAgent listCacheAgent = (LookupListCacheServiceAgent)sender;
            try
            {
                if (args.Result is Exception)
                {
                    if (listCacheAgent.ReplaceOnMerge)
                    {
                        mListStore.SetListFetched(listCacheAgent.ListKey, false);
                    }
                } 
                else
                {
                    ICachableLookupList completedList = (ICachableLookupList) args.Result;
                    if (completedList != null)
                    {
                        mListStore.UpdateList(completedList, listCacheAgent.ListKey, listCacheAgent.ReplaceOnMerge);
                    }
                }
            }
            finally
            {
                // Listeners are notified and the agent is released even when applying the result
                // throws.
                OnLookupListUpdated(listCacheAgent.ListKey);
                listCacheAgent.UnRegister();
                WorkManager.Instance.MyServiceAgentRegistry.Remove(listCacheAgent.Guid);
                mServiceAgents.Remove(listCacheAgent.Guid);
            }
        }

        private void OnLookupListUpdated(string listName)
        {
            if (LookupListUpdated != null)
            {
                LookupListUpdated(this, new LookupListUpdatedEventArgs { ListName = listName });
            }
        }

        /// <summary>
        /// Names not already in the cache are skipped, and each known one gets a fresh fetch that
        /// replaces its contents.
        /// </summary>
        public void UpdateLists(object sender, string[] args)
        {
            foreach (string listName in args)
            {
                if (ContainsList(listName))
                {
                    SubmitPayload(listName, true);
                }
            }
        }

        /// <summary>
        /// Example: for type "Country" and key 7, the list comes from GetList. The key property is
        /// the list's ValueMember when it is an ISearchableLookupList, and "ID" otherwise, and the
        /// item whose property equals 7 is returned. A key of 0 or less, a list with no readable
        /// properties or no match gives null.
        /// </summary>
        public object GetListItem(string type, int key)
        {
            string listIdName = "ID";          
            IList list = GetList(type) as IList;
            if(list != null)
            {
                ISearchableLookupList sll = list as ISearchableLookupList;
                if (sll != null)
                {
                    listIdName = sll.ValueMember;
                }
                PropertyDescriptorCollection props = GetSourceProperties(list);
                if ( props != null && key > 0)
                {
                    int index = FindIndexForKey(list, props[listIdName], key);
                    return index >= 0 ? list[index] : null;
                }
            }
            return null;
        }

        /// <summary>
        /// A typed list describes its own item properties; otherwise the first item's properties
        /// are used, so an empty untyped list yields null.
        /// </summary>
        protected virtual PropertyDescriptorCollection GetSourceProperties(object list)
        {
            if (list is ITypedList)
            {
                return ((ITypedList)list).GetItemProperties(null);
            }
            IList objList = list as IList;
            if (objList != null  && objList.Count > 0)
            {
                PropertyDescriptorCollection props = TypeDescriptor.GetProperties((objList[0]));
                if (props == null || props.Count == 0)
                    return null;
                return props;
            }	
            return null;
        }

        public int FindIndexForKey(IList list, PropertyDescriptor propDesc, int key)
        {
            if(list.Count == 0 || propDesc == null || key < 1)
            {
                return -1;
            }
            for(int i = 0; i < list.Count; i++)
            {
                object item = list[i];
                // Equals on the boxed property value matches only when that value is an Int32
                // equal to key, so a property of another numeric type never matches.
                if(propDesc.GetValue(item).Equals(key))
                {
                    return i;
                }
            }
            return -1;
        }		

        public void Flush()
        {
            mListStore.Flush();
        }

        public bool ContainsList(string listName)
        {
            return mListStore.Contains(listName);
        }

        /// <summary>
        /// Stored as already fetched, so GetList returns it without a fetch. An existing entry
        /// under cacheKey keeps its own list and is only marked fetched.
        /// </summary>
        public void AddList(ICachableLookupList list, string cacheKey)
        {
            mListStore.AddList(list, cacheKey, true);
        }

        /// <summary>
        /// Throws ArgumentException when ReferenceListFactory cannot create an instance for the
        /// name, and GetList passes that on to its caller.
        /// </summary>
        private ICachableLookupList AddNewListInstanceToCache(string listTypeName)
        {
            ICachableLookupList list = ReferenceListFactory.Instance.NewLookupList(listTypeName);
            if (list == null)
            {
                throw new ArgumentException(Strings.TypeNotRegisteredInFactory, "listTypeName");
            }

            mListStore.AddList(list, listTypeName, false);

            return list;
        }

        public bool AlwaysFetchFromDB
        {
            get { return mAlwaysFetchFromDB; }
            set { mAlwaysFetchFromDB = value; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Pending agents are unregistered only on an explicit Dispose; the finalizer path just
        /// sets mDisposed.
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
                }
            }
            mDisposed = true;
       }

        ~LookupListCache()
        {
            Dispose(false);
        }

        /// <summary>
        /// Each agent still found in the registry is removed from it and unregistered, and Guids no
        /// longer there are simply dropped when the list is cleared.
        /// </summary>
        private void UnregisterPendingServiceAgents()
        {
            foreach (Guid guid in mServiceAgents)
            {
                LookupListCacheServiceAgent agent = WorkManager.Instance.MyServiceAgentRegistry.Find(guid) as LookupListCacheServiceAgent;
                if (agent != null)
                {
                    WorkManager.Instance.MyServiceAgentRegistry.Remove(guid);
                    agent.UnRegister();
                }
            }
            mServiceAgents.Clear();
        }

        /// <summary>
        /// The shared cache; creating it starts WorkManager.Instance.
        /// </summary>
        public static readonly LookupListCache Instance = new LookupListCache();
    }

    public class ListFetchCompletedArgs
    {
        public bool ReplaceOnMerge
        {
            get;
            set;
        }

        public object RequestResult
        {
            get;
            set;
        }

        public string ListKey
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Carries the list key and the replace-or-merge choice from SubmitPayload to
    /// ListFetchWorkCompleted, which receives the agent as its sender.
    /// </summary>
    internal class LookupListCacheServiceAgent : GenericUIWorkResponseAgent
    {
        private readonly string mListKey;

        internal LookupListCacheServiceAgent(string listKey, ServiceAgentRegistry registry)
            : base (registry)
        {
            mListKey = listKey;
        }

        public bool ReplaceOnMerge
        {
            get;set;
        }       

        public string ListKey
        {
            get { return mListKey; }
        }
    }
}
