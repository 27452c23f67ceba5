/*
 * Supplies the shared base for editable root lists of items of type C that are loaded by a search
 * Condition and kept in step with observer notifications. Fetch narrows the caller's condition in
 * a fixed order (confidential-record filter, dynamic-role filter, then the ReplaceCondition hook),
 * stores it back in the criteria and runs the SQL, either filling this list or handing pages to a
 * callback. Each row becomes an object through the abstract PopulateObject and is kept only if it
 * is non-null, viewable and readable as confidential, after its confidential fields are processed.
 * BeginUpdate and EndUpdate batch list changes and hold back ItemRemoved until the batch ends.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Collections.Generic;
using Csla;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CommonInterfaces;
using OblaVo.CommonStructures;
using OblaVo.Filters.Conditions;
using OblaVo.Observer;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.ServiceClient;

 
namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// T is the concrete list type, produced by GetNewList and merged by ApplyList; C is the
    /// editable item type, which exposes an ID, CanView and ProcessConfidentialFields.
    /// </summary>
    [Serializable]
    public abstract class BacchusRootListBase<T, C> :
        ActiveRootListBase<T, C>, ISecurable, ITypedList, IBacchusRootListBase, IList, ICollection, IEnumerable, ISecurableList
        where T : BacchusRootListBase<T,C>
        where C : BacchusBusinessBase<C>
    {
        private SecurableCommandID[] mExtendedSecurityInfo = new SecurableCommandID[0];
        /// <summary>
        /// Returned by CanView; protected so subclasses can assign it.
        /// </summary>
        protected bool mCanView;
        /// <summary>
        /// Records that a removal happened while list events were off, so EndUpdate can raise
        /// ItemRemoved once; EndUpdate clears it after that raise.
        /// </summary>
        private bool mItemRemoved;

        #region Criteria

        /// <summary>
        /// The only criteria type this list accepts; SearchCondition has an internal setter so
        /// Fetch can store the narrowed condition back before the query runs.
        /// </summary>
        [Serializable]
        protected class DefaultCriteria : PageableCriteriaBase
        {
            protected Condition mSearchCondition;

            public DefaultCriteria(Condition condition, Type type) : base(type)
            {
                mSearchCondition = condition;
            }

            public Condition SearchCondition
            {
                get 
                {
                    return mSearchCondition;
                }
                internal set
                {
                    mSearchCondition = value;
                }
            }
        }
        #endregion

        #region Data access comon methods and properties

        /// <summary>
        /// The connection ID of the current user.
        /// </summary>
        protected string ConnectionID
        {
            get
            {
                return IdentityUtils.GetCurrentUserConnectionID();
            }
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            // Casts directly, so criteria of any other type throw InvalidCastException before any
            // query runs.
            DefaultCriteria vCriteria = (DefaultCriteria)criteria;
            Fetch(vCriteria);
        }

        protected virtual void Fetch(DefaultCriteria crit)
        {
            Condition fetchCondition = crit.SearchCondition;

            // Confidential narrowing applies only when the user can't see all confidential
            // records; the dynamic-role step below then works on the already narrowed condition.
            if (!CanViewAllConfidentialRecords())
            {
                fetchCondition = ReplaceConditionViewConfidential(fetchCondition);
            }
            
            //Now replace fetch condition with the one suitable for exsiting
            //securable context 
            if (!this.CanViewAll())
            {
                Condition replacementCondition;
                // The current user's ID is read at fetch time.
                replacementCondition = ReplaceConditionViewDynamicRoles(fetchCondition, IdentityUtils.GetCurrentUserID());
                fetchCondition = replacementCondition;
            }

            // The hook gets the condition by value, so assigning a new Condition inside it doesn't
            // change what is queried.
            ReplaceCondition(fetchCondition);

            // Storing the final condition back means DoRunFetchQuery, and any override of it, sees
            // the narrowed search rather than the caller's.
            crit.SearchCondition = fetchCondition;
            DoRunFetchQuery(crit);
        }

        protected virtual void DoRunFetchQuery(DefaultCriteria crit)
        {

            string sql = SQLBuilder.BuildSql(GetFetchContext(), crit.SearchCondition, GetSelectFields());
            DataTable table = new DataTable();
            // The whole result is loaded into a DataTable first, so the database reader is read to
            // its end before any object is built from the in-memory copy.
            table.Load(DatabaseHelper.ExecuteReader(CommandType.Text, sql, ConnectionID));
            using (SafeDataReader reader = new SafeDataReader(table.CreateDataReader()))
            {
                // A paging callback receives the rows page by page and this list is not filled.
                if (crit.PagingCallbackObject != null)
                {
                    FetchPages(reader, crit.PagingCallbackObject);
                    return;
                }
                Fetch(reader);
            }
        }


        protected virtual void Fetch(SafeDataReader reader)
        {
            // Appends rather than replacing current contents; rows that fail any of the three
            // checks are skipped silently, and confidential fields are processed before the item
            // joins the list.
            while (reader.Read())
            {
                C newObj = PopulateObject(reader);
                if ((newObj != null) && (newObj.CanView))
                {
                    if(CanReadConfidentialRecord(newObj))
                    {
                        newObj.ProcessConfidentialFields();
                        
                        //Add a new object to list
                        Add(newObj);
                    }
                }
            }
        }


        /// <summary>
        /// Default hooks: no confidential narrowing of the condition, all confidential records
        /// viewable and every record readable.
        /// </summary>
        protected virtual Condition ReplaceConditionViewConfidential(Condition condition)
        {
            return condition;
        }

        protected virtual bool CanViewAllConfidentialRecords()
        {
            return true;
        }


        protected virtual bool CanReadConfidentialRecord(object newObj)
        {
            return true;
        }

        /// <summary>
        /// Unlike the read-only base, rowNumber is counted before filtering.
        /// </summary>
        private void FetchPages(SafeDataReader reader, IDataFetchFeedback feedback)
        {
            // Pages come from GetNewList and go out once they hold PageSize accepted items; with
            // PageSize 2 and rows A, B (not viewable), C, page {A, C} is sent with rowNumber 3.
            bool cancel = false;
            Int32 rowNumber = 0;
            int PageSize = feedback.PageSize;
            T myNewList = GetNewList();
            while (reader.Read() && !cancel)
            {
                rowNumber++;
                C newObj = PopulateObject(reader);
                if ((newObj != null) && (newObj.CanView)&& (CanReadConfidentialRecord(newObj)))
                {
                    //Process properties that need special treatment for security
                    //reasons
                    newObj.ProcessConfidentialFields();
                    
                    myNewList.Add(newObj);
                    if (myNewList.Count == PageSize)
                    {
                        feedback.NextPage(myNewList, rowNumber, ref cancel);
                        myNewList.Clear();
                        myNewList = GetNewList();
                    }
                }
            }
            // The remainder is always sent, possibly empty, with the total number of rows read.
            feedback.NextPage(myNewList, rowNumber, ref cancel);
        }
        #endregion

        #region Abstract methods

        /// <summary>
        /// Subclasses must supply the select fields, row mapping, empty page lists and the SQL
        /// context used by DoRunFetchQuery.
        /// </summary>
        protected abstract FieldCollection GetSelectFields();
        protected abstract C PopulateObject(SafeDataReader reader);
        protected abstract T GetNewList();
        protected abstract String GetFetchContext();

        #endregion

       #region Events 

        /// <summary>
        /// Raised through OnDataLoaded.
        /// </summary>
        public event EventHandler DataLoaded;

        /// <summary>
        /// This event is fired after one or more items have been
        /// removed from the collection.
        /// </summary>
        public event EventHandler ItemRemoved;
        #endregion

        #region List handling Methods

        /// <summary>
        /// Searches by ID, position by position, and returns -1 when no item has objKey.
        /// </summary>
        public int IndexOf(int objKey)
        {
            for (int i = 0; i < base.Count; i++)
            {
                if (base[i].ID == objKey)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// First item with the given ID, or null when none has it.
        /// </summary>
        public C ItemByID(int id)
        {
            foreach (C tmp in this)
            {
                if (tmp.ID == id)
                {
                    return tmp;
                }
            }
            return null;
        }

        /// <summary>
        /// Merges the items of the given collection into this one
        /// and empties the given collection.
        /// </summary>
        public void ApplyList(T collection)
        {
            try
            {
                // Events are off during the merge so bound views get one Reset instead of one
                // notice per added item.
                this.RaiseListChangedEvents = false;
                // merge the members of the new collection into this one
                foreach (C item in collection)
                {
                    // Items already present by Contains, which compares with Equals, are skipped,
                    // so merging never duplicates an entry.
                    if (!this.Contains(item))
                        this.Add(item);
                }
                this.RaiseListChangedEvents = true;
                this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
            }
            finally
            {
                // empty the collection so there's just one reference
                // to the objects in memory
                collection.Clear();
            }
        }

        /// <summary>
        /// Matches by ID alone, unlike Contains(C), which compares whole items.
        /// </summary>
        public bool Contains(int id)
        {
            foreach (C item in this)
            {
                if (item.ID.Equals(id))
                {
                    return true;
                }
            }
            return false;

        }

        #endregion

        #region Remove item Handling

        /// <summary>
        /// Raises ItemRemoved at once, or defers it to EndUpdate while list change events are suspended.
        /// </summary>
        /// <param name="index"></param>
        protected override void RemoveItem(int index)
        {
            // Runs for every removal, including those made by Remove in the Deleted channel
            // handler. Example: BeginUpdate, three removals, EndUpdate gives one Reset followed by
            // one ItemRemoved.
            base.RemoveItem(index);
            if (this.RaiseListChangedEvents)
            {
                OnItemRemoved(EventArgs.Empty);
            }
            else
            {
                mItemRemoved = true;
            }
        }

        public void BeginUpdate()
        {
            // Public here, so outside code can batch changes; each BeginUpdate needs a matching
            // EndUpdate or list events stay off.
            RaiseListChangedEvents = false;
        }

        public void EndUpdate()
        {
            RaiseListChangedEvents = true;
            // The Reset goes out before the deferred ItemRemoved, and the flag is cleared only
            // after ItemRemoved handlers have run.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
            if (mItemRemoved)
            {
                OnItemRemoved(EventArgs.Empty);
                mItemRemoved = false;
            }
        }

        protected virtual void OnDataLoaded(EventArgs e)
        {
            // Raises only when a handler is subscribed; nothing happens otherwise.
            if (DataLoaded != null)
            {
                DataLoaded(this, e);
            }
        }

        protected virtual void OnItemRemoved(EventArgs e)
        {
            if (ItemRemoved != null)
            {
                ItemRemoved(this, e);
            }
        }
        #endregion


        #region Security related methods , properties & stuff

        #region ISecurable Members

        public bool CanView
        {
            get { return mCanView; }
        }

        public SecurableCommandID[] ExtendedSecurityInfo
        {
            get { return mExtendedSecurityInfo; }
            set { mExtendedSecurityInfo = value; }
        }

        public bool HasSecurableCommand(SecurableCommandID cmd)
        {
            // Unlike the read-only base there is no parent fallback: only this list's own commands
            // count.
            foreach (SecurableCommandID sci in mExtendedSecurityInfo)
            {
                if (sci == cmd)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region ITypedList Members

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypedList.GetItemProperties(this, listAccessors);
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return TypedList.GetListName(this, listAccessors);
        }

        #endregion

        #endregion

        protected override void DataPortal_OnDataPortalInvoke(DataPortalEventArgs e)
        {
            // Each data portal call first keeps the current user's server session alive.
            ApplicationServerClientProxy.DefaultInstance().KeepSessionAlive(IdentityUtils.GetCurrentUserSessionID(), IdentityUtils.GetCurrentUserClientType());
        }

        protected override Exception DataPortal_OnDataPortalException(DataPortalEventArgs args, Exception ex)
        {
            return PortalExceptionHandler.HandleException(ex);
        }

        #region Notification methods and properties
        /// <summary>
        /// Processes the notification.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="OblaVo.Observer.ObserverEventArgs"/> instance containing the event data.</param>
        protected override void OnNotification(IObservable sender, ObserverEventArgs e)
        {
            // Only EndUpdate notices carrying an item of type C trigger a refresh; the ItemChanged
            // index is that item's position, which is -1 if it isn't in this list.
            if (e.Name == "EndUpdate")
            {
                if (e.Value is C)
                {
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, this.IndexOf(e.Value as C)));
                }
            }
        }
        #endregion
        #region IObservable Members
        protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
        {
            // A Deleted message on a channel removes the matching item, which in turn raises or
            // defers ItemRemoved through RemoveItem.
            if (e.Name.Equals("Deleted"))
            {
                if (e.Value is C)
                {
                    Remove(e.Value as C);
                }
            }
        }        
        #endregion

        #region Dynamic Roles

        /// <summary>
        /// Hooks default to no change and full visibility; CanViewAll and
        /// ReplaceConditionViewDynamicRoles are the public entry points that Fetch calls.
        /// </summary>
        protected virtual void ReplaceCondition(Condition condition)
        {
        }

        protected virtual Condition ReplaceViewCondition(Condition fetchCondition, int userID)
        {
            return fetchCondition;
        }
        

        protected virtual bool CanViewList()
        {
            return true;
        }

        public bool CanViewAll()
        {
            return CanViewList();
        }

        public Condition ReplaceConditionViewDynamicRoles(Condition fetchCondition, int userID)
        {
            return ReplaceViewCondition(fetchCondition, userID);
        }


        protected static bool HasStaticPermission(SecurableCommandID permissionToCheck)
        {
            // Fetches the session's non-instance-specific permissions from the security client on
            // every call, then scans them; false when the command is absent.
            SecurableCommandID[] cmds = SecurityClient.GetInstance().GetNonInstanceSpecificPermissions(IdentityUtils.GetCurrentUserSessionID());
            foreach(SecurableCommandID cmd in cmds)
            {
                if (cmd == permissionToCheck)
                {
                    return true;
                }
            }
            return false;
        }


        #endregion

    }
}
