using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Transactions;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Core.Exceptions;
using BacchusConcurrencyException = OblaVo.Bacchus.Core.Exceptions.BacchusConcurrencyException;
using OblaVo.CommonStructures;
using Csla;
using Csla.Data;
using OblaVo.Observer;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using fwk = OblaVo;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Core 
{
    /// <summary>
    /// Abstract class that implements a concrete, read-write bus list object base
    /// </summary>
    /// <typeparam name="T">the collection type</typeparam>
    /// <typeparam name="C">the editable objects contained in collection</typeparam>
    [Serializable]
    public abstract class BacchusBusinessListBase<T, C> : ActiveBusinessListBase<T, C>, IBacchusBusinessListBase, ISecurable, IList, ICollection, IEnumerable
        where T : BacchusBusinessListBase<T, C>
        where C : BacchusBusinessBase<C>
    {
        #region Counter
        /// <summary>Returns a unique number to be used as a temporary ID until the object is persisted</summary>
        /// <returns>The unique count</returns>
        public int Counter { get { System.Threading.Interlocked.Increment(ref mCounter); return mCounter; } }
        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Constructor
        /// </summary>
        protected BacchusBusinessListBase()
        {
            // Set object behaviours, then subscribe to any appropriate channels
            MarkAsChild();
            // Must follow MarkAsChild so the list is already a child when it subscribes to its
            // channels.
            RegisterAndSubscribe();
        }
        #endregion

        #region Counter helpers
        /// <summary>The counter</summary>
        protected int mCounter = -1;
        #endregion

        #region IBacchusBusinessListBase

        /// <summary>
        /// Not serialized, so the parent link is lost after a data portal round trip and has to be
        /// set again.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private IBacchusGenericBusinessBase mParent;
        #region IBacchusBusinessListBase Members
        /// <summary>
        /// Returns false without touching this list when the source is not of the same concrete
        /// type.
        /// </summary>
        bool IBacchusBusinessListBase.CopyFrom(IBacchusBusinessListBase coll)
        {
            if (!(coll is T)) return false;

            BeforeCopyFrom();
            T rcoll = (T)coll;

            bool hasChanged;

            // Removals are collected first because the list cannot be changed while it is being
            // enumerated.
            ArrayList removables = new ArrayList();
            foreach (C child in this)
            {
                if (!rcoll.Contains(child))
                {
                    removables.Add(child);
                }
            }
            hasChanged = removables.Count > 0;
            foreach (C child in removables)
            {
                CompletelyRemoveChild(child);
            }
            // New items are cloned so this list never shares instances with the source list.
            foreach (C child in rcoll)
            {
                if (!Contains(child))
                {
                    Add(child.Clone());
                    hasChanged = true;
                }
                else
                {
                    C serverSideChild = GetListObject(child);
                    // Items matched by Contains but not found by ID add nothing to the change
                    // flag.
                    hasChanged |= (serverSideChild != null && serverSideChild.CopyFrom(child));
                }
            }

            // The checksum is copied only when something changed, so an unchanged list keeps its
            // own.
            if (hasChanged) CopyChecksum(rcoll);

            // Always paired with BeforeCopyFrom; overrides must keep the pairing or notifications
            // stay off.
            AfterCopyFrom();

            return hasChanged;
        }

        /// <summary>
        /// Called before copying all values to list
        /// </summary>
        protected virtual void BeforeCopyFrom()
        {
            BeginUpdate();
        }

        /// <summary>
        /// Called after copying all values to list is complete
        /// </summary>
        protected virtual void AfterCopyFrom()
        {
            EndUpdate();
        }
        
        /// <summary>
        /// Gets the real list object during the copy operation
        /// Within this base class we'll only search for the server object in the current list.
        /// Thus the current list will be the local list and the passed in object will be the proxy list. 
        /// Everything will be a match so there is no need to enhance this method, but in inheriting objects you may need
        /// to search the entire object graph to find the matching object as it could be gathered from any state of the object graph
        /// </summary>
        /// <param name="busObj"></param>
        /// <returns></returns>
        protected virtual C GetListObject(C busObj)
        {            
            return ItemByID(busObj.ID);
        }
        
        /// <summary>
        /// Called after copy is complete if any changes were to occur, to  ensure that the proper checksum attributes are copied over
        /// </summary>
        /// <param name="coll">the coll from which to copy</param>
        protected virtual void CopyChecksum(T coll)
        {}

        /// <summary>
        /// Adds updated object to parent's list of updated objects
        /// </summary>
        /// <param name="updatedObj">the updated object</param>
        public void AddUpdatedObject(UpdatedObject updatedObj)
        {
            if (Parent != null) Parent.AddUpdatedObject(updatedObj);
        }

        /// <summary>
        /// Returns the child object with specified ID from both deleted and present lists
        /// </summary>
        /// <typeparam name="C">the object type</typeparam>
        /// <param name="itemID">the ID</param>
        /// <returns>the child object</returns>
        public virtual C ItemByID(int itemID)
        {
            // Linear scan that returns the first match, so with duplicate IDs the later items are
            // never returned.
            using (IEnumerator<C> enumerator = GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    C current = enumerator.Current;

                    if (current.ID == itemID)
                    {
                        return current;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the index of the specified object in the list based on the id
        /// </summary>
        /// <param name="itemID">the ID of the object to search for</param>
        /// <returns>the index in the list, -1 in case it is not found</returns>
        public virtual int IndexOfID(int itemID)
        {
            // Returns the first index whose ID matches, or -1 when none does.
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].ID == itemID)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Completes lazy load by setting the parent and putting our edit level back in synch
        /// </summary>
        /// <param name="parent">the lazy-load parent</param>
        public void CompleteLazyLoad(IBacchusGenericBusinessBase parent)
        {
            // A null parent leaves the list unregistered and its edit level unchanged.
            if (parent != null)
            {
                Register((IObserver)parent);

                // BeginEdit is called once for each level this list is behind the parent, so both
                // finish at the same edit level.
                mLazyLoaded = true;
                // Example: list at level 0 and parent at level 2 gives two BeginEdit calls.
                for (int i = this.EditLevel; i < parent.EditLevel; i++)
                {
                    BeginEdit();
                }
                // Setting the field directly skips HandleParentSet, unlike the Parent setter.
                mParent = parent;
                mLazyLoaded = true;
            }
        }

        /// <summary>
        /// Disables Binding-List notifications, for loading of the list is only
        /// </summary>
        public virtual void BeginUpdate()
        {
            // Must be matched by EndUpdate, which turns notifications back on and sends one Reset.
            this.RaiseListChangedEvents = false;
        }
        /// <summary>
        /// Enables Binding-List notifications, for loading of the list is only
        /// and causes a notification that the list has been completely changed
        /// </summary>
        public virtual void EndUpdate()
        {
            // Because OnListChanged checks the flag, the Reset is raised only after the flag is
            // set back to true.
            this.RaiseListChangedEvents = true; OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
        }
        #region RemoveItem
        /// <summary>
        /// Called when RemoveItem is invoked.
        /// </summary>
        /// <param name="index">Index of item to remove.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
        }
        #endregion
        void IBacchusBusinessListBase.Delete()
        {
            foreach (C child in this)
            {
                child.Delete();
            }
        }
        void IBacchusBusinessListBase.SetOld()
        {
            foreach (C child in this) child.SetOld();
        }
        void IBacchusBusinessListBase.SetNew()
        {
            foreach (C child in this) child.SetNew();
        }
        void IBacchusBusinessListBase.SetUnDeleted()
        {
            foreach (C child in this) child.SetUnDeleted();
        }
        public IBacchusGenericBusinessBase Parent
        {
            get { return mParent; }
            set
            {
                mParent = value;
                // The hook runs only for a non-null parent; clearing the parent does not trigger
                // it.
                if (mParent != null) HandleParentSet();
            }
        }
        protected virtual void HandleParentSet()
        {
        }

        #endregion IBacchusBusinessListBase Members

        #region Warnings

        /// <summary>
        /// Determines whether a contained objects contains broken rules
        /// </summary>
        public bool ContainsWarnings
        {
            get
            {
                foreach (C child in this)
                {
                    if (child.ContainsWarnings) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Clears all broken rules
        /// </summary>
        public void ClearAllRules()
        {
            foreach (C child in this) child.ClearAllRules();
            // The deleted list is cleared too, so items waiting to be deleted carry no stale
            // rules.
            foreach (C child in DeletedList) child.ClearAllRules();
        }
        #endregion

        public void RollBack()
        {
            foreach (C child in this) child.RollbackObject();
        }
        #endregion

        #region ISecurable Members

        /// <summary>
        /// Whether the user can view this list of objects
        /// </summary>
        public bool CanView
        {
            get { return mCanView; }
        }
        protected bool mCanView;

        /// <summary>
        /// Extended security info because children may not have enough info to determine if they can do stuff
        /// (e.g. can't create child product without knowledge of enterprise in which it is being created)
        /// </summary>
        public SecurableCommandID[] ExtendedSecurityInfo
        {
            get
            {
                return mExtendedSecurityInfo;
            }
            set
            {
                mExtendedSecurityInfo = value;
            }
        }
        private SecurableCommandID[] mExtendedSecurityInfo = new SecurableCommandID[0];
        #endregion

        #region ISecurable helpers

        /// <summary>
        /// Determines whether the current user has permission to perform a particular action
        /// </summary>
        /// <param name="cmd">The action</param>
        /// <returns>Whether the current user has security permission for the given actio</returns>
        public bool HasSecurableCommand(SecurableCommandID cmd)
        {
            // A command found in this list's own extended info wins; otherwise the check goes up
            // the parent chain.
            foreach (SecurableCommandID extendedCmd in mExtendedSecurityInfo)
                if (extendedCmd == cmd) return true;

            if (mParent != null) return mParent.HasSecurableCommand(cmd);
            // A list without a parent and without a matching extended entry is denied.
            return false;
        }

        protected string ConnectionID
        {
            get { return IdentityUtils.GetCurrentUserConnectionID(); }
        }

        #endregion

        #region Data Access
        protected override void DataPortal_OnDataPortalInvoke(DataPortalEventArgs e)
        {
            // Every data portal call on a list renews the current user's session on the
            // application server.
            ApplicationServerClientProxy.DefaultInstance().KeepSessionAlive(IdentityUtils.GetCurrentUserSessionID(), IdentityUtils.GetCurrentUserClientType());
        }

        protected override Exception DataPortal_OnDataPortalException(Csla.DataPortalEventArgs args, Exception ex)
        {
            return PortalExceptionHandler.HandleException(ex);
        }

        /// <summary>
        /// Copies and sets the parent object on the child objects
        /// when the collection is deserialized.
        /// </summary>
        protected override void SetChildParentReferences()
        {
            // Subclasses can return false from RunDeserialization to skip restoring child parent
            // links after deserialization.
            if (RunDeserialization)
            {
                base.SetChildParentReferences();
            }
        }

        protected virtual bool RunDeserialization => true;

        protected override void DataPortal_Fetch(object criteria)
        {
            // Any criteria type other than DefaultCriteria throws an invalid cast exception here.
            DefaultCriteria criterion = (DefaultCriteria)criteria;
            Fetch(criterion.ParentID);
        }

        /// <summary>
        /// The base data access method. Sets up a database access, and passes control
        /// off to the derived class.
        /// </summary>
        protected virtual void Fetch(int parentID)
        {
            // The reader is disposed when the using block ends, even if populating a child throws.
            using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(FetchSprocName, 
                                              ConnectionFactory.GetParameter("ParentID", parentID, -1, "Sql"), ConnectionID)))
            {
                Fetch(reader);
            }
        }

        /// <summary>
        /// Gets the statement to retrieve sub objects for retrieval operation
        /// </summary>
        protected virtual string FetchSprocName
        {
            // Subclasses that rely on the default Fetch(int) must override this, or fetching
            // throws.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Retrieves the objects from a data access reader to fill the list
        /// </summary>
        /// <param name="reader">the safe data reader object retrieved from the db operation</param>
        protected virtual void Fetch(SafeDataReader reader)
        {
            while (reader.Read())
            {
                // The base PopulateChildObject returns null, so without an override each row adds
                // a null item.
                this.Add(PopulateChildObject(reader));
            }
        }

        /// <summary>
        /// Populates a single child
        /// </summary>
        /// <param name="reader">he safe data reader object retrieved from the db operation</param>
        /// <returns></returns>
        protected virtual C PopulateChildObject(SafeDataReader reader)
        {
            return null;
        }


        /// <summary>
        /// Applies updates to the database
        /// </summary>
        /// <param name="updateArgs">the update arguments containing information to populate the objects</param>
        public virtual void Update(IBacchusGenericBusinessBase parent, UpdateEventArgs updateArgs)
        {
            UpdateEventArgs newUpdateArgs = new UpdateEventArgs();

            // The event collection is shared, not copied, so events queued by children reach the
            // caller's args.
            newUpdateArgs.mUpdateEvents = updateArgs.mUpdateEvents;
            newUpdateArgs.mParentObject = parent;
            // The caller's server object becomes the parent server object one level down.
            newUpdateArgs.mParentServerObject = updateArgs.ServerObject;
            newUpdateArgs.mServerObject = null; // This will be populated below

            // Let's check for concurrency issues
            if (updateArgs.CheckConcurrency)
            {
                // Check the parent. Was it edited?
                T serverCollection = GetServerCollection(newUpdateArgs.mParentServerObject);
                // The concurrency check is skipped when no server collection is found, which is
                // the base behaviour.
                if (serverCollection != null)
                {
                    CheckConcurrency(newUpdateArgs.mParentObject, serverCollection);
                    // CheckConcurrency is expected to break rules on the parent; an invalid parent
                    // afterwards is treated as a conflict.
                    if (!newUpdateArgs.mParentObject.IsValid)
                    {
                        throw new BacchusConcurrencyException();
                    }
                }
            }

            //Delete the deleted actions
            foreach (C child in DeletedList)
            {
                child.DoDataPortalUpdate(newUpdateArgs);
            }

            DeletedList.Clear();

            // Update the child objects also
            foreach (C child in this)
            {
                child.DoDataPortalUpdate(newUpdateArgs);
            }
        }
        /// <summary>
        /// Used by default parent check object implementation to find corresponding server-side parent
        /// </summary>
        /// <param name="parentServerObject">The parent object on the server-side</param>
        /// <returns>The corresponding server-side collection</returns>
        protected virtual T GetServerCollection(IBacchusGenericBusinessBase parentServerObject)
        {
            return null;
        }

        /// <summary>
        /// Checks the list against the corresponding server-side collection for concurrency issues
        /// </summary>
        /// <param name="parentObject">The parent object</param>
        protected virtual void CheckConcurrency(IBacchusGenericBusinessBase parentObject, T serverCollection)
        {
        }
        #endregion

        /// <summary>
        /// Gets the item's properties for databinding support
        /// </summary>
        /// <param name="listAccessors"></param>
        /// <returns>Item's properties</returns>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypedList.GetItemProperties(this, listAccessors);
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return TypedList.GetListName(this, listAccessors);
        }

        public void UpdateChannels(IBacchusBusinessListBase tempList)
        {
            System.Collections.ArrayList channels = tempList.GetChannelRegistrations();
            if (channels != null && channels.Count > 0)
            {
                foreach (string channelName in channels)
                {
                    // Subscribes to every channel the temporary list had, so this list receives
                    // the same notifications.
                    SafeSubscribe(channelName);
                }
            }
        }
        /// <summary>
        /// Wraps the base implementation in a check of RaiseListChangedEvents, so that
        /// list changed notifications are suppressed while they are disabled
        /// </summary>
        /// <param name="e"></param>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (this.RaiseListChangedEvents)
            {
                base.OnListChanged(e);
            }
        }

        /// <summary>
        /// Inovke chanelled based notifications off of our contained objects 
        /// This pattern is used throughout our system with the bus lists subscribed to channels
        /// since we only want one subscription to a given channel with the same name but potentially 
        /// may have multiple list acting as containers of the same type of object it is cheaper to proxy notifications via 
        /// the standard collection notification system as their really isn't a way for multiple objects to notify each other
        /// through a single channel 
        /// </summary>
        /// <returns></returns>
        ArrayList IBacchusBusinessListBase.GetChannelRegistrations()
        {
            return base.GetChannelRegistrations();
        }

        /// <summary>
        /// Default criteria
        /// </summary>
        [Serializable]
        protected class DefaultCriteria : CriteriaBase
        {
            /// <summary>
            /// -1 means no parent ID was given.
            /// </summary>
            private int mParentID = -1;

            public DefaultCriteria(int parentID, Type type) : base(type)
            {
                mParentID = parentID;
            }

            public int ParentID
            {
                get
                {
                    return mParentID;
                }
            }
        }
    }
}
