/*
 * Supplies the shared base for read-only business lists whose items of type C are loaded through
 * the data portal and can later be merged with or replaced by other lists of the same type T.
 * DataPortal_Fetch picks one of three load paths by criteria type: a Condition turned into SQL, a
 * stored procedure keyed by a parent id, or a stored procedure with ShowHidden set to false. Each
 * path builds rows through PopulateROObject and drops any whose object cannot be viewed. Changes
 * to the contents lift IsReadOnly only for the change, and bulk updates suspend list events and
 * finish with one Reset. Inserted items get this list as their Parent, and a lazily attached
 * parent both observes the list and backs its security checks.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Core.Components.Interfaces;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CommonInterfaces;
using OblaVo.CommonStructures;
using OblaVo.Filters.Conditions;
using OblaVo.Observer;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.ServiceClient;
using System.Collections.Generic;
using OblaVo.Bacchus.DataAccess;
namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// T is the concrete list type itself, so the merge, copy and paging code can cast incoming
    /// lists and build new pages of the same type; C is the item type, which carries an ID, a
    /// Parent and ApplyValues.
    /// </summary>
    [Serializable]
    public abstract class BacchusReadOnlyListBase<T, C> : ActiveReadOnlyListBase<T, C>, IBacchusReadOnlyListBase, ISecurable, IList, ICollection, IEnumerable, ICachableLookupList, ITypedList, ISecurableList
        where T : BacchusReadOnlyListBase<T, C>
        where C : BacchusReadOnlyBase<C>
    {
        /// <summary>
        /// Starts empty rather than null so HasSecurableCommand can loop over it without a null
        /// check; with no entries, only the parent can grant a command.
        /// </summary>
        private SecurableCommandID[] mExtendedSecurityInfo = new SecurableCommandID[0];
        private bool mCanView;
        /// <summary>
        /// Set only through CompleteLazyLoad; while it is null, HasSecurableCommand answers from
        /// this list's own commands alone.
        /// </summary>
        protected IBacchusReadOnlyBase mParent;
        protected bool mLazyLoaded;

        #region Criteria

        /// <summary>
        /// Carries only the list type; any criteria that is neither DynamicCriteria nor
        /// ParentCriteria sends DataPortal_Fetch to the parameterless stored-procedure load.
        /// </summary>
        [Serializable]
        protected class DefaultCriteria : CriteriaBase
        {
            public DefaultCriteria(Type type)
                : base(type)
            {
            }
        }

        /// <summary>
        /// Holds the filter Condition for the SQL-built load; being pageable, it may also carry the
        /// PagingCallbackObject that switches the fetch to page-by-page delivery.
        /// </summary>
        [Serializable]
        protected class DynamicCriteria : PageableCriteriaBase
        {
            private Condition mCondition;

            public DynamicCriteria(Condition condition, Type type)
                : base(type)
            {
                mCondition = condition;
            }

            public Condition Condition
            {
                get { return mCondition; }
            }

        }

        [Serializable]
        protected class ParentCriteria : CriteriaBase
        {
            public ParentCriteria(int parentId, Type type)
                : base(type)
            {
                ParentId = parentId;
                // The parameter name defaults to ParentID; a subclass may change ParentName before
                // fetching when its procedure expects another name.
                ParentName = "ParentID";
            }

            public int ParentId { get; private set; }

            public string ParentName { get; set; }
        }
        #endregion

        #region Standard Overrides & methods

        /// <summary>
        /// Matches by Equals, the same test Contains uses, so after Contains succeeds this returns
        /// the stored instance equal to the argument, not the argument itself; returns null when
        /// none match.
        /// </summary>
        private C FindItem(C item)
        {
            foreach (C i in this)
            {
                if (i.Equals(item))
                {
                    return i;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear scan returning the first item with the given ID, or null when no item has it.
        /// </summary>
        public C ItemByID(int id)
        {
            foreach (C i in this)
            {
                if (i.ID == id)
                {
                    return i;
                }
            }
            return null;
        }

        public IBacchusReadOnlyBase ROItemByID(int id)
        {
            return ItemByID(id);
        }

        /// <summary>
        /// Pages of any other type are ignored without error, leaving this list as it was.
        /// </summary>
        void IBacchusReadOnlyListBase.AppendToList(IBacchusReadOnlyListBase page)
        {
            if (page is T)
            {
                MergeList((T)page);
            }
        }

        /// <summary>
        /// Pair with EndUpdate in try/finally: while events are off, adds and removes raise no
        /// ListChanged, and EndUpdate turns them back on and sends a single Reset so bound views
        /// reload once.
        /// </summary>
        protected void BeginUpdate()
        {
            RaiseListChangedEvents = false;
        }

        protected void EndUpdate()
        {
            RaiseListChangedEvents = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
        }

        /// <summary>
        /// Adds a clone when no equal item exists, otherwise copies the incoming values onto the
        /// stored item, so existing instances keep their identity. The lock nests inside
        /// MergeList's lock on the same object, which the same thread may re-enter.
        /// </summary>
        private void ApplyItem(C dbItem)
        {
            lock (this)
            {
                if (!this.Contains(dbItem))
                {
                    IsReadOnly = false;
                    Add(dbItem.Clone());
                    IsReadOnly = true;
                }
                else
                {
                    C myObj = FindItem(dbItem);
                    {
                        if (myObj != null)
                        {
                            myObj.ApplyValues(dbItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empties this list and refills it from list; a list of another type is ignored. Items are
        /// added as they are, not cloned as in MergeList and CopyFrom, and finally restores events
        /// even if filling throws.
        /// </summary>
        public void ReplaceList(ICachableLookupList list)
        {
            if (list is T)
            {
                T typedlist = (T)list;
                BeginUpdate();
                try
                {
                    lock (this)
                    {
                        this.IsReadOnly = false;
                        this.Clear();
                        foreach (C dtoItem in typedlist)
                        {
                            this.Add(dtoItem);
                        }
                        this.IsReadOnly = true;
                    }
                }
                finally
                {
                    EndUpdate();
                }
            }
        }

        public void MergeList(ICachableLookupList list)
        {
            // Compares exact runtime types, so a list of a derived type is ignored here even
            // though the overload taking T would accept it.
            if (list.GetType() == GetType())
            {
                MergeList((T)list);
            }
        }

        /// <summary>
        /// Updates in place and adds, but never removes: merging {B', C} into {A, B}, where B'
        /// equals B, keeps A, copies B' values onto B and adds a clone of C.
        /// </summary>
        public void MergeList(T list)
        {
            BeginUpdate();
            try
            {
                lock (this)
                {
                    foreach (C dbItem in list)
                    {
                        this.ApplyItem(dbItem);
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Does nothing here; subclasses may override it.
        /// </summary>
        public virtual void Refresh()
        {
        }

        protected override void InsertItem(int index, C item)
        {
            // Parent is set after base.InsertItem returns, so items added through Add, ApplyItem
            // or the fetches point back to this list.
            base.InsertItem(index, item);
            item.Parent = this;
        }

        protected override void OnDeserializedObject(System.Runtime.Serialization.StreamingContext context)
        {
            // Parent links are reassigned after deserialization so each item again refers to this
            // list instance.
            foreach (C item in this)
            {
                item.Parent = this;
            }
        }

        /// <summary>
        /// Makes this list mirror coll in three passes: remove items coll lacks, add clones of
        /// items this list lacks, and apply values to items both hold. Returns true if anything was
        /// removed or added or any ApplyValues call reported a change; a list of another type
        /// returns false with no change.
        /// </summary>
        bool IBacchusReadOnlyListBase.CopyFrom(IBacchusReadOnlyListBase coll)
        {
            if (!(coll is T))
            {
                return false;
            }
            T list = (T)coll;
            bool changed = false;

            //Check if any items have been removed
            ArrayList itemsToDelete = new ArrayList();
            // Removals are gathered first because removing from the list while enumerating it
            // would invalidate the enumerator.
            foreach (C item in this)
            {
                if (!list.Contains(item))
                {
                    itemsToDelete.Add(item);
                }
            }
            changed = (itemsToDelete.Count > 0);

            foreach (C item in itemsToDelete)
            {
                IsReadOnly = false;
                this.Remove(item);
                IsReadOnly = true;
            }

            //Now check items in argument collection
            foreach (C item in list)
            {
                if (!this.Contains(item))
                {
                    IsReadOnly = false;
                    Add(item.Clone());
                    IsReadOnly = true;
                    changed = true;
                }
                else
                {
                    C myitem = FindItem(item);
                    // The |= keeps earlier true results, so one changed item is enough for the
                    // whole call to return true.
                    if (myitem != null)
                        changed |= (myitem != null && myitem.ApplyValues(item));
                }
            }
            return changed;
        }

        #endregion

        #region IBindingList Members

        /// <summary>
        /// Explicit IList implementation so callers using the non-generic interface see the list's
        /// current read-only state.
        /// </summary>
        bool IList.IsReadOnly
        {
            get { return IsReadOnly; }
        }
        #endregion

        #region Data Access orientated functions

        protected string ConnectionID
        {
            get
            {
                // Read on every access, so each query runs under the connection ID of whichever
                // user is current at call time.
                return IdentityUtils.GetCurrentUserConnectionID();
            }
        }

        protected override void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
        {
            // Runs before each data portal operation and asks the application server to keep the
            // current user's session alive, identified by session ID and client type.
            ApplicationServerClientProxy.DefaultInstance().KeepSessionAlive(IdentityUtils.GetCurrentUserSessionID(), IdentityUtils.GetCurrentUserClientType());
        }

        protected override Exception DataPortal_OnDataPortalException(DataPortalEventArgs args, Exception ex)
        {
            // The caller receives whatever exception PortalExceptionHandler maps the original to.
            return PortalExceptionHandler.HandleException(ex);
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            // Criteria are tested by type only, so null criteria fall through to the parameterless
            // Fetch.
            if (criteria is DynamicCriteria)
            {
                Fetch(criteria as DynamicCriteria);
                return;
            }
            else if (criteria is ParentCriteria)
            {
                Fetch(criteria as ParentCriteria);
                return;
            }
            else
            {
                Fetch();
            }
        }

        private void Fetch(DynamicCriteria criteria)
        {
            Condition condition = criteria.Condition;
            // ReplaceCondition may swap the condition through ref before the SQL is built; the
            // criteria itself keeps its original Condition.
            ReplaceCondition(ref condition);

            string sql = SQLBuilder.BuildSql(FetchContext, condition, GetSelectFields());
            using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(System.Data.CommandType.Text, sql, ConnectionID)))
            {
                // With a paging callback the rows go out page by page through FetchPages and this
                // list itself is not filled.
                if (criteria.PagingCallbackObject != null)
                {
                    this.FetchPages(reader, criteria.PagingCallbackObject);
                    return;
                }
                // textBased is false here, while the stored-procedure loads pass true; the flag is
                // handed unchanged to PopulateROObject.
                Fetch(reader, false);
            }
        }

        protected virtual void Fetch(ParentCriteria criteria)
        {
            using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(FetchSprocName, Bacchus.DataAccess.ConnectionFactory.GetParameter(criteria.ParentName, criteria.ParentId, -1, "Sql"), ConnectionID)))
            {
                Fetch(reader, true);
            }

        }

        protected void FetchPages(SafeDataReader reader, IDataFetchFeedback feedback)
        {
            // Each page is a fresh list from CreateNewList and goes to feedback.NextPage once it
            // holds PageSize viewable items; rowNumber counts every row read. With PageSize 2 and
            // rows A, B (not viewable), C, D: page {A, C} is sent at row 3, then {D} at row 4.
            bool cancel = false;
            Int32 rowNumber = 0;
            int PageSize = feedback.PageSize;
            T myNewList = CreateNewList();
            // The callback can set cancel through ref to stop reading further rows.
            while (reader.Read() && !cancel)
            {
                myNewList.IsReadOnly = false;
                C newObj = PopulateROObject(reader, false);
                if (newObj.CanView)
                {
                    myNewList.Add(newObj);
                }

                myNewList.IsReadOnly = true;

                rowNumber++;

                if (myNewList.Count == PageSize)
                {
                    feedback.NextPage(myNewList, rowNumber, ref cancel);
                    myNewList = CreateNewList();
                }
            }
            // The remainder is always sent, even when empty, together with the total number of
            // rows read.
            feedback.NextPage(myNewList, rowNumber, ref cancel);
        }

        protected virtual void Fetch()
        {
            // Loads through FetchSprocName with ShowHidden set to false.
            var parameter = Bacchus.DataAccess.ConnectionFactory.GetParameter("ShowHidden", false, null, "Sql");
            using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(FetchSprocName, parameter, ConnectionID)))
            {
                Fetch(reader, true);
            }
        }

        protected virtual void Fetch(SafeDataReader reader, bool textBased)
        {
            // Appends to the current contents rather than clearing first, and finally restores
            // IsReadOnly even if reading throws.
            IsReadOnly = false;
            try
            {
                while (reader.Read())
                {
                    C newObj = PopulateROObject(reader, textBased);
                    if (newObj.CanView)
                    {
                        this.Add(newObj);
                    }
                }
            }
            finally
            {
                IsReadOnly = true;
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

        /// <summary>
        /// Checks this list's own commands first, then falls back to the lazily attached parent;
        /// false when neither has cmd.
        /// </summary>
        public bool HasSecurableCommand(SecurableCommandID cmd)
        {
            foreach (SecurableCommandID sci in mExtendedSecurityInfo)
            {
                if (sci == cmd)
                {
                    return true;
                }
            }
            return mParent != null && mParent.HasSecurableCommand(cmd);
        }

        #endregion

        #region ITypedList Members

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Data-binding property and list-name lookups are delegated to TypedList with this
            // list as the source.
            return TypedList.GetItemProperties(this, listAccessors);
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return TypedList.GetListName(this, listAccessors);
        }

        #endregion

        #endregion

        #region Overridable methods / properties

        protected virtual C PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // Returning null is only a default; every fetch path dereferences the result, so
            // concrete lists override this.
            return null;
        }

        protected virtual void ReplaceCondition(ref Condition condition)
        {
        }


        protected virtual String FetchContext
        {
            // Empty by default; the SQL load needs FetchContext and the stored-procedure loads
            // need FetchSprocName from the subclass.
            get { return ""; }
        }

        protected virtual T CreateNewList()
        {
            // Throws unless overridden; only FetchPages calls it.
            throw new NotImplementedException("CreateNewList not implemented");
        }

        protected virtual FieldCollection GetSelectFields()
        {
            return null;
        }

        protected virtual string FetchSprocName
        {
            get { return ""; }
        }

        #endregion

        #region Dynamic Roles

        public bool CanViewAll()
        {
            // Public wrappers over the protected dynamic-role hooks; by default the whole list is
            // viewable and the condition passes through unchanged.
            return this.CanViewList();
        }

        public Condition ReplaceConditionViewDynamicRoles(Condition fetchCondition, int userID)
        {
            return ReplaceViewCondition(fetchCondition, userID);
        }

        protected virtual Condition ReplaceViewCondition(Condition fetchCondition, int userID)
        {
            return fetchCondition;
        }

        protected virtual bool CanViewList()
        {
            return true;
        }

        protected static bool HasStaticPermission(SecurableCommandID permissionToCheck)
        {
            return SecurityUtils.HasStaticPermission(permissionToCheck);
        }



        #endregion

        #region IBacchusReadOnlyListBase Members

        /*
         * Lazy loading is used in cases where you need to construct an objet
         * model but do not want to fetch the data yet (sort of 'lazy
         * instantiation').
         * 
         * Once the lazy loading operation is complete, the parent is registered
         * as observer of this list, the list is marked as lazy loaded and the
         * parent reference is stored.
         */

        public void CompleteLazyLoad(IBacchusReadOnlyBase parent)
        {
            // A null parent leaves the list unchanged; otherwise the parent is cast to IObserver,
            // so it must implement that interface or the cast throws.
            if (parent != null)
            {
                Register((IObserver)parent);
                mLazyLoaded = true;
                mParent = parent;
                mLazyLoaded = true;
            }
        }

        public virtual IBacchusReadOnlyBase Parent
        {
            get
            {
                return mParent;
            }
        }

        #endregion
    }
}
