/*
 * Event argument types for session operations. Each one carries the result of a fetch, create,
 * save or page step, and PreviewExceptionEventArgs carries an error that handlers may mark as
 * handled. The paging arguments derive from CancelEventArgs, so a handler can set Cancel, and the
 * callback variant adds caller state. Apart from the preview arguments, all values are fixed at
 * construction.
 */
using System;

namespace OblaVo.CSLAUtils.Session {
    public class PreviewExceptionEventArgs : System.EventArgs {
        /// <summary>
        /// All three properties are settable, so when one instance is passed to several handlers,
        /// each handler sees earlier changes to IsHandled.
        /// </summary>
        public Exception Error { get; set; }
        public bool IsBackgroundOperation { get; set; }
        public bool IsHandled { get; set; }
    }
    public class ListFetchedEventArgs : EventArgs {
        private System.Collections.IList mList;

        #region constructor(s)

        /// <summary>
        /// The list reference is kept as is, so later changes to that list show through List.
        /// </summary>
        public ListFetchedEventArgs(System.Collections.IList list) {
            mList = list;
        }

        #endregion //end region constructor(s)

        #region properties

        public System.Collections.IList List {
            get { return mList; }
        }

        #endregion //end region properties
    }


    public class ObjectFetchedEventArgs : EventArgs {
        private object mFetched;

        #region constructor(s)

        public ObjectFetchedEventArgs(object fetched) {
            mFetched = fetched;
        }

        #endregion //end region constructor(s)

        #region properties

        public object Fetched {
            get { return mFetched; }
        }

        #endregion //end region properties
    }

    public class ObjectCreatedEventArgs : EventArgs {
        private object mCreated;

        #region constructor(s)

        public ObjectCreatedEventArgs(object created) {
            mCreated = created;
        }

        #endregion //end region constructor(s)

        #region properties

        public object Created {
            get { return mCreated; }
        }

        #endregion //end region properties

    }

    /// <summary>
    /// Inherits Cancel, which starts false and which a handler may set; List and Progress are
    /// read-only.
    /// </summary>
    public class ListPagedEventArgs : System.ComponentModel.CancelEventArgs {
        private System.Collections.IList mList;
        private int mProgress;



        #region constructor(s)

        /// <summary>
        /// Progress is stored as given, with no range check.
        /// </summary>
        public ListPagedEventArgs(System.Collections.IList list, int progress) {
            mList = list;
            mProgress = progress;
        }


        #endregion //end region constructor(s)

        #region properties

        public System.Collections.IList List {
            get { return mList; }
        }

        public int Progress {
            get { return mProgress; }
        }

        #endregion //end region properties
    }

    public class ListPagedCallbackArgs : ListPagedEventArgs {
        private object mState;

        #region constructor(s)

        /// <summary>
        /// State is passed through unchanged, so a callback can tell which request a page belongs
        /// to.
        /// </summary>
        public ListPagedCallbackArgs(System.Collections.IList list, int progress, object state)
            : base(list, progress) {
            mState = state;
        }

        #endregion //end region constructor(s)

        #region properties

        public object State {
            get { return this.mState; }
        }

        #endregion //end region properties
    }

    public class ObjectSavedEventArgs : EventArgs {
        private object mSaved;

        #region constructor(s)

        public ObjectSavedEventArgs(object saved) {
            mSaved = saved;
        }
        #endregion //end region constructor(s)

        #region properties

        public object Saved {
            get { return mSaved; }
        }

        #endregion //end region properties

    }
}
