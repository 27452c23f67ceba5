using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;

using Microsoft.Win32;
using CSLA;
using System.ComponentModel;
using System.Data;

using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;



using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable]
    public class BacchusBusinessCollectionBase : ActiveBusinessCollectionBase, ISecurable,
        ITypedList
    {
        #region members

        SecurableCommandID[] mExtendedSecurityInfo = new SecurableCommandID[0];

        [NonSerialized]
        private BacchusBusinessBase mParent;
        protected int mUpdates = 0;
        protected bool mCanView = false;
        protected bool mItemRemoved = false;

        #endregion members

        #region constructor
        [Serializable]
        protected class DefaultCriteria : CriteriaBase
        {
            private int mParentID = -1;

            public DefaultCriteria(int parentID, Type type)
                : base(type)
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

        #endregion constructor



        #region properties

        public BacchusBusinessBase Parent
        {
            get { return mParent; }
            set
            {
                mParent = value;
                if (mParent != null)
                    HandleParentSet();
            }
        }

        #endregion properties

        #region methods

        public void AddUpdatedObject(UpdatedObject updatedObj)
        {
            if (Parent != null)
                Parent.AddUpdatedObject(updatedObj);
        }

        protected virtual void HandleParentSet()
        {
            // do user required things if required
        }

        internal void ClearAllRules()
        {
            foreach (BacchusBusinessBase item in this.List)
            {
                item.ClearAllRules();
            }
            foreach (BacchusBusinessBase item in this.deletedList)
                item.ClearAllRules();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);

            if (mUpdates == 0)
            {
                OnItemRemoved(EventArgs.Empty);
            }
            else
            {
                mItemRemoved = true;
            }
        }

        [NonSerialized]
        private EventHandler _nonSerializableHandlers;
        private EventHandler _serializableHandlers;

        public event EventHandler ItemRemoved
        {
            add
            {
#if(!WindowsCE)
                if (value.Method.IsPublic && (value.Method.DeclaringType.IsSerializable || value.Method.IsStatic))
                {
                    _serializableHandlers = (EventHandler)System.Delegate.Combine(_serializableHandlers, value);
                }
                else
                {
#endif
                    _nonSerializableHandlers = (EventHandler)System.Delegate.Combine(_nonSerializableHandlers, value);
#if(!WindowsCE)
                }
#endif
            }
            remove
            {
#if(!WindowsCE)
                if (value.Method.IsPublic && (value.Method.DeclaringType.IsSerializable || value.Method.IsStatic))
                {
                    _serializableHandlers = (EventHandler) System.Delegate.Remove(_serializableHandlers, value);
                }
                else
                {
#endif
                _nonSerializableHandlers = (EventHandler) System.Delegate.Remove(_nonSerializableHandlers, value);
#if(!WindowsCE)
        }
#endif
            }
        }

        protected virtual void OnItemRemoved(EventArgs e)
        {
            if (_nonSerializableHandlers != null)
            {
                _nonSerializableHandlers(this, e);
            }
            if (_serializableHandlers !=null)
            {
                _serializableHandlers(this, e);
            }
        }


        #endregion methods

        #region update control

        /// <summary>
        /// This method will suppress automatic List Changed events on the collection
        /// until EndUpdate is called. Call this method before doing a large number of
        /// changes to reduce the impact of constant List Changed events.
        /// </summary>
        public virtual void BeginUpdate()
        {
            mUpdates++;
        }

        /// <summary>
        /// Marks the end of multiple updates - note that you must call this
        /// method or you might suppress List Changed events on the collection
        /// indefinitely.
        /// </summary>
        public virtual void EndUpdate()
        {
            mUpdates--;

            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));

            if (mItemRemoved)
            {
                OnItemRemoved(EventArgs.Empty);
                mItemRemoved = false;
            }
        }

        #endregion update control

        #region CSLA.NET overiders
        public int IndexOf(BacchusBusinessBase bObj)
        {
            return base.List.IndexOf(bObj);
        }

        /// <summary>
        /// Use this method to indicate that the list of 
        /// items has changed arbitrarily
        /// </summary>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (mUpdates == 0)
            {
                base.OnListChanged(e);
            }
            else if (mUpdates < 0)  // Hmm.. somehow the list could become out of sync
            {
                mUpdates = 0;
            }
        }

        #endregion

        public bool ContainsWarnings
        {
            get
            {
                foreach (BacchusBusinessBase item in this.List)
                {
                    if (item.ContainsWarnings)
                        return true;
                }
                return false;
            }
        }

        protected internal bool CopyTo(BacchusBusinessCollectionBase coll)
        {
            if (coll.GetType() != this.GetType())
                return false;

            bool copiedFromTemp = false;

            System.Collections.ArrayList removeList = new System.Collections.ArrayList();
            foreach (BacchusBusinessBase item in this.List)
            {
                if (!coll.Contains(item))
                    removeList.Add(item);
            }
            copiedFromTemp = (removeList.Count > 0);

            foreach (BacchusBusinessBase item in removeList)
                this.RemoveChild(item);

            foreach (BacchusBusinessBase item in coll)
            {
                if (!this.Contains(item))
                {
                    this.List.Add(item.Clone() as BacchusBusinessBase);
                    copiedFromTemp = true;
                }
                else
                {
                    BacchusBusinessBase tempItem = GetListObject(item);
                    copiedFromTemp |= (tempItem != null)? tempItem.CopyTo(item) : false;
                }
            }

            if (copiedFromTemp)
            {
                CopyChecksum(coll);
            }
            return copiedFromTemp;
        }


        protected virtual BacchusBusinessBase GetListObject(BacchusBusinessBase busObj)
        {
            return this.ItemByID(busObj.ID);
        }

        protected virtual void CopyChecksum(BacchusBusinessCollectionBase coll)
        {
            // no need to do anything by default
        }

        internal void UpdateChannels(BacchusBusinessCollectionBase tempList)
        {
            System.Collections.ArrayList registrations = tempList.GetChannelRegistrations();
            if (registrations.Count > 0)
            {
                foreach (string registration in registrations)
                {
                    this.RegisterToChannel(registration);
                }
                tempList.UnregisterFromChannels();
            }
        }

        public static bool SessionCallRequired
        {
            get
            {
                if (CSLA.DataPortal.IsRemotePortal && CodeLocations.OnClient)
                    return true;
                else
                    return false;
            }
        }

        public virtual void SetDeleted()
        {
            foreach (BacchusBusinessBase item in this.List)
            {
                item.SetDeleted();
            }
        }

        public virtual void SetNew()
        {
            foreach (BacchusBusinessBase item in this.List)
            {
                item.SetNew();
            }
        }

        public virtual void SetOld()
        {
            foreach (BacchusBusinessBase item in this.List)
            {
                item.SetOld();
            }
        }

        public virtual void SetUnDeleted()
        {
            foreach (BacchusBusinessBase item in this.List)
            {
                item.SetUnDeleted();
            }
        }

        internal void MarkLazyLoaded()
        {
            mLazyLoaded = true;
            
        }
        protected string ConnectionID
        {
            get
            {
                return IdentityUtils.GetCurrentUserConnectionID();
            }
        }

        protected string Provider
        {
            get
            {
                return ServerConnectionRetriever.GetConnection(ConnectionID).Provider;
            }
        }


        protected IDbConnection CreateConnection()
        {
            OblaVo.Bacchus.Security.Common.ServicedConnectionInfo info = ServerConnectionRetriever.GetConnection(ConnectionID);
           
            return OblaVo.Bacchus.DataAccess.ConnectionFactory.GetConnection(info.ConnectionString, info.DBType);
        }
        protected override void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
        {
            ApplicationServerClientProxy.DefaultInstance().KeepSessionAlive(IdentityUtils.GetCurrentUserSessionID(), IdentityUtils.GetCurrentUserClientType());
        }


        public Exception DataPortal_OnDataPortalException(
           DataPortalEventArgs args, DataPortalExceptionEventArgs exceptArgs)
        {
            Exception e = PortalExceptionHandler.HandleException(exceptArgs.Error);
            exceptArgs.Handled = (e == null);            
            return e;
        }



        public virtual void Update(BacchusBusinessBase parent, UpdateEventArgs updateArgs)
        {            
            UpdateEventArgs eArgs = new UpdateEventArgs();
            eArgs.mUpdateEvents = updateArgs.mUpdateEvents;
            eArgs.mUpdateEventSources = updateArgs.mUpdateEventSources;
            eArgs.mParentObject = parent;

            eArgs.mTransaction = updateArgs.Transaction;
            eArgs.mParentServerObject = updateArgs.ServerObject;
            eArgs.mServerObject = null;

            if (updateArgs.CheckConcurrency)
            {
                BacchusBusinessCollectionBase serverColl = GetServerCollection(eArgs.mParentServerObject);
                if (serverColl != null)
                {
                    CheckConcurrency(eArgs.mParentObject, serverColl);
                    if (!eArgs.mParentObject.IsValid)
                    {
                        throw new BacchusConcurrencyException();
                    }
                }
            }

            foreach (BacchusBusinessBase item in this.deletedList)
                item.DoDataPortalUpdate(eArgs);
            this.deletedList.Clear();

            foreach (BacchusBusinessBase item in this.List)
                item.DoDataPortalUpdate(eArgs);
        }


        public BacchusBusinessBase ItemByID(int itemID)
        {
            foreach (BacchusBusinessBase item in this.List)
            {
                if (item.ID == itemID)
                    return item;
            }
            return null;
        }

        public virtual void Rollback()
        {
            // Rollback children
            foreach (BacchusBusinessBase child in this.List)
            {
                child.RollbackObject();
            }
        }

        #region Concurrency checking

        /// <summary>
        /// Performs a concurrency check for each item in the collection.
        /// </summary>
        /// <param name="parentObject">Parent object that deals with concurrency check for this collection</param>
        /// <param name="serverCollection">The server collection against which validity will be checked</param>
        protected virtual void CheckConcurrency(BacchusBusinessBase parentObject, BacchusBusinessCollectionBase serverCollection)
        {
        }

        /// <summary>
        /// This is a virtual method that is available to child collections
        /// to retrieve a serverside collection that they can then revert to
        /// in the event that the current operation has failed
        /// </summary>
        protected virtual BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject)
        {
            return null;
        }

        #endregion

        #region security

        /// <summary>
        /// Gets a value indicating whether the user has been 
        /// granted access to .
        /// </summary>
        public bool CanView
        {
            get
            {
                return mCanView;
            }
        }

        public SecurableCommandID[] ExtendedSecurityInfo
        {
            get { return mExtendedSecurityInfo; }
            set { mExtendedSecurityInfo = value; }
        }

        public bool HasSecurableCommand(SecurableCommandID cmd)
        {
            // Check its own
            foreach (SecurableCommandID id in mExtendedSecurityInfo)
            {
                if (id == cmd) return true;
            }
            return (mParent != null) ? mParent.HasSecurableCommand(cmd) : false;

        }

        #endregion

        #region typed list

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return CommonStructures.TypedList.GetItemProperties(this, listAccessors);
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return CommonStructures.TypedList.GetListName(this, listAccessors);
        }


        #endregion typed list



    }

}
