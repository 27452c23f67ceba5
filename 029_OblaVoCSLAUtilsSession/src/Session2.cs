using System;
using System.Collections;
using System.Configuration;
using System.Runtime.Remoting.Messaging;
using System.Security.Principal;
using System.Threading;
using CSLA;
using OblaVo.CommonInterfaces;

namespace OblaVo.CSLAUtils.Session {

    /// <summary>
    /// Base of the sessions the business objects call through Session2.Instance(). Each call goes to
    /// the Do* transport of ClientSession (remote portal, online check) or ServerSession (local
    /// portal); fetched and saved objects are merged into the session's ObjectRegistry, and every
    /// error is shown to PreviewException before it is thrown.
    /// </summary>
    public abstract class Session2 {
        /// <summary>
        /// Paging feedback handed to the list's DataPortal_Fetch in the criteria; MarshalByRefObject,
        /// so a remote fetch calls back into this process.
        /// </summary>
        internal class PageCallbackHelper : MarshalByRefObject, IDataFetchFeedback {
            private int mPageSize;
            private ListPagedCallback mCallersCallback;
            private object mCallersState;

            public PageCallbackHelper(ListPagedCallback callersCallback, object callersState) {
                mCallersCallback = callersCallback;
                mCallersState = callersState;
            }

            public void NextPage(IList list, int progressValue, ref bool cancelled) {
                ListPagedEventArgs args = new ListPagedEventArgs(list, progressValue);
                if (this.PageFetched != null) {
                    this.PageFetched(this, args);
                }
                cancelled = args.Cancel;
            }

            public void Complete(object result, bool cancelled, Exception error) {
                this.mCallersCallback = null;
                this.mCallersState = null;
            }

            public int PageSize {
                get { return mPageSize; }
                set { mPageSize = value; }
            }

            public event ListPagedEventHandler PageFetched;

            public ListPagedCallback CallersCallback {
                get { return mCallersCallback; }
            }

            public object CallersState {
                get { return mCallersState; }
            }
        }

        private delegate IList GetListDelegate(CriteriaBase criteria);

        private delegate object GetObjectDelegate(CriteriaBase criteria);

        private delegate void PageListDelegate(PageableCriteriaBase criteria, ListPagedCallback pageFetched);

        protected abstract IList DoGetList(CriteriaBase criteria);

        protected abstract object DoGetObject(CriteriaBase criteria);

        protected abstract object DoTryGetObject(CriteriaBase criteria);

        protected abstract void DoPageList(PageableCriteriaBase criteria, ListPagedCallback pageFetched);

        protected abstract object DoNewObject(CriteriaBase criteria);

        protected abstract object DoSaveObject(object saveable);

        protected abstract IIdentity DoLogOn(CriteriaBase criteria);

        private static Session2 mSession;
        private static int mLastNewID;
        private bool mOnline;
        private readonly ObjectRegistry mObjectRegistry = new ObjectRegistry();
        private int mPageSize = 10;
        protected double mPagingInvocationTimeoutMins = 5.0; //default paging timeout of 5 minutes

        protected Session2(bool online) {
            this.mOnline = online;
            try {
                string timeout = ConfigurationManager.AppSettings["PagingTimeoutMins"];
                if (timeout != null) {
                    mPagingInvocationTimeoutMins = double.Parse(timeout);
                }
            }
            catch { }
        }

        /// <summary>
        /// The client program (Location setting "Client") shares one ClientSession; on the server
        /// each call gets its own ServerSession, so no registry or principal is shared between callers.
        /// </summary>
        public static Session2 Instance() {
            if (CodeRunning.OnServer()) {
                return new ServerSession();
            }
            if (mSession == null) {
                mSession = new ClientSession();
            }
            return mSession;
        }

        /// <summary>
        /// "Client" or "Server", as the Location setting makes CSLA.CodeRunning see it.
        /// </summary>
        public static string Location {
            get { return CodeRunning.OnClient() ? "Client" : "Server"; }
        }

        /// <summary>
        /// A provisional ID for a new, unsaved object: -1, -2, ... so it never meets a database ID.
        /// </summary>
        public static int NewID {
            get { return Interlocked.Decrement(ref mLastNewID); }
        }

        public bool Online {
            get { return mOnline; }
        }

        public IPrincipal MyPrincipal { get; set; }

        #region Events

        public event ListFetchedEventHandler ListFetched;

        public event ObjectFetchedEventHandler ObjectFetched;

        public event ObjectCreatedEventHandler ObjectCreated;

        public event ObjectSavedEventHandler ObjectSaved;

        public event ListPagedEventHandler ListPaged;

        public event PreviewExceptionHandler PreviewException;

        /// <summary>
        /// Lets subscribers see or replace the exception; true when one marked it handled, and the
        /// caller then throws args.Error instead of the original.
        /// </summary>
        private bool ProcessException(ref Exception exception, bool isPagingRequest) {
            if (this.PreviewException != null) {
                PreviewExceptionEventArgs args = new PreviewExceptionEventArgs();
                args.Error = exception;
                args.IsBackgroundOperation = !isPagingRequest && Thread.CurrentThread.IsBackground;
                this.PreviewException(this, args);
                exception = args.Error;
                return args.IsHandled;
            }
            return false;
        }

        #endregion

        #region Fetching

        public IList GetList(CriteriaBase criteria) {
            IList results;
            try {
                results = DoGetList(criteria);
                mOnline = true;
                if (results != null) {
                    mObjectRegistry.Merge(results);
                }
            }
            catch (Exception ex) {
                if (ProcessException(ref ex, false)) {
                    throw ex;
                }
                throw;
            }
            if (ListFetched != null) {
                ListFetched(this, new ListFetchedEventArgs(results));
            }
            return results;
        }

        public virtual IAsyncResult BeginGetList(CriteriaBase criteria, AsyncCallback completeCallBack, object state) {
            GetListDelegate method = new GetListDelegate(GetList);
            return method.BeginInvoke(criteria, completeCallBack, state);
        }

        public virtual IList EndGetList(IAsyncResult ar) {
            try {
                return ((GetListDelegate)((AsyncResult)ar).AsyncDelegate).EndInvoke(ar);
            }
            catch (Exception ex) {
                if (ProcessException(ref ex, false)) {
                    throw ex;
                }
                throw;
            }
        }

        public object GetObject(CriteriaBase criteria) {
            object obj;
            try {
                obj = DoGetObject(criteria);
                mOnline = true;
                MergeObject(obj);
            }
            catch (Exception ex) {
                if (ProcessException(ref ex, false)) {
                    throw ex;
                }
                throw;
            }
            OnObjectFetched(obj);
            return obj;
        }

        /// <summary>
        /// Like GetObject, but the client makes the call even while offline and a success does not
        /// set the session online.
        /// </summary>
        public object TryGetObject(CriteriaBase criteria) {
            object obj;
            try {
                obj = DoTryGetObject(criteria);
                MergeObject(obj);
            }
            catch (Exception ex) {
                if (ProcessException(ref ex, false)) {
                    throw ex;
                }
                throw;
            }
            OnObjectFetched(obj);
            return obj;
        }

        public IAsyncResult BeginGetObject(CriteriaBase criteria, AsyncCallback completeCallback, object state) {
            GetObjectDelegate method = new GetObjectDelegate(GetObject);
            return method.BeginInvoke(criteria, completeCallback, state);
        }

        public object EndGetObject(IAsyncResult result) {
            try {
                return ((GetObjectDelegate)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
            }
            catch (Exception ex) {
                if (ProcessException(ref ex, false)) {
                    throw ex;
                }
                throw;
            }
        }

        private void OnObjectFetched(object fetched) {
            if (ObjectFetched != null) {
                ObjectFetched(this, new ObjectFetchedEventArgs(fetched));
            }
        }

        /// <summary>
        /// A fetched or saved business object updates the cached copy of itself (ICachable) and
        /// refreshes the cached objects its UpdatedList names.
        /// </summary>
        private void MergeObject(object obj) {
            BusinessBase businessObject = obj as BusinessBase;
            if (businessObject != null) {
                mObjectRegistry.Merge(businessObject);
            }
        }

        #endregion

        #region Paging

        /// <summary>
        /// Fetches the list page by page: the list's DataPortal_Fetch hands each page to the
        /// criteria's PagingCallbackObject, which raises ListPaged and then calls pageFetched.
        /// </summary>
        public void PageList(PageableCriteriaBase criteria, ListPagedCallback pageFetched, object state) {
            try {
                if (criteria == null) {
                    throw new ArgumentNullException("criteria");
                }
                criteria.PagingCallbackObject = NewPageCallbackHelper(pageFetched, state);
                DoPageList(criteria, pageFetched);
            }
            catch (Exception ex) {
                if (ProcessException(ref ex, true)) {
                    throw ex;
                }
                throw;
            }
        }

        public IAsyncResult BeginPageList(PageableCriteriaBase criteria, ListPagedCallback pageFetched, AsyncCallback completeCallback, object state) {
            if (criteria == null) {
                throw new ArgumentNullException("criteria");
            }
            criteria.PagingCallbackObject = NewPageCallbackHelper(pageFetched, state);
            PageListDelegate method = new PageListDelegate(DoPageList);
            return method.BeginInvoke(criteria, pageFetched, completeCallback, state);
        }

        public void EndPageList(IAsyncResult ar) {
            try {
                ((PageListDelegate)((AsyncResult)ar).AsyncDelegate).EndInvoke(ar);
            }
            catch (Exception ex) {
                if (ProcessException(ref ex, true)) {
                    throw ex;
                }
                throw;
            }
        }

        private PageCallbackHelper NewPageCallbackHelper(ListPagedCallback pageFetched, object state) {
            PageCallbackHelper helper = new PageCallbackHelper(pageFetched, state);
            helper.PageFetched += new ListPagedEventHandler(pageHelper_PageFetched);
            helper.PageSize = this.mPageSize;
            return helper;
        }

        /// <summary>
        /// ListPaged subscribers see each page first; when one cancels, the caller's callback is
        /// skipped and the fetch is told to stop.
        /// </summary>
        private void pageHelper_PageFetched(object sender, ListPagedEventArgs e) {
            if (ListPaged != null) {
                ListPaged(this, e);
            }
            PageCallbackHelper helper = (PageCallbackHelper)sender;
            if (!e.Cancel && helper.CallersCallback != null) {
                ListPagedCallbackArgs pageCallbackArgs = new ListPagedCallbackArgs(e.List, e.Progress, helper.CallersState);
                helper.CallersCallback(this, pageCallbackArgs);
                e.Cancel = pageCallbackArgs.Cancel;
            }
        }

        #endregion

        #region Create, save, log on

        public object NewObject(CriteriaBase criteria) {
            object obj;
            try {
                obj = DoNewObject(criteria);
                mOnline = true;
            }
            catch (Exception ex) {
                if (ProcessException(ref ex, false)) {
                    throw ex;
                }
                throw;
            }
            if (ObjectCreated != null) {
                ObjectCreated(this, new ObjectCreatedEventArgs(obj));
            }
            return obj;
        }

        /// <summary>
        /// Saves through the portal's DataPortal_Update and merges the saved object into the
        /// registry. When a PreviewException subscriber handles a save failure as a
        /// ConcurrencyException, the object the failed call ran on is returned instead.
        /// </summary>
        public object SaveObject(object saveable) {
            object saved;
            try {
                saved = DoSaveObject(saveable);
                MergeObject(saved);
            }
            catch (Exception ex) {
                object obj = null;
                if (ex is DataPortalException) {
                    obj = ((DataPortalException)ex).BusinessObject;
                }
                if (ProcessException(ref ex, false)) {
                    if (ex is ConcurrencyException) {
                        return obj;
                    }
                    throw ex;
                }
                throw;
            }
            if (ObjectSaved != null) {
                ObjectSaved(this, new ObjectSavedEventArgs(saved));
            }
            return saved;
        }

        /// <summary>
        /// Fetches the identity (the criteria's DataPortal_Fetch authenticates) and puts the
        /// session online.
        /// </summary>
        public IIdentity LogOn(CriteriaBase criteria) {
            IIdentity identity;
            try {
                identity = DoLogOn(criteria);
                mOnline = true;
            }
            catch (Exception ex) {
                if (ProcessException(ref ex, false)) {
                    throw ex;
                }
                throw;
            }
            return identity;
        }

        #endregion
    }
}
