using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

using CSLA;
using Observer;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Base of the lists of root business objects (each saved on its own): security, update
    /// control, the current user's connection, and the merge of a newly fetched copy.
    /// </summary>
    [Serializable]
    public class BacchusRootCollectionBase : ActiveRootCollectionBase, ISecurable, ITypedList
    {
        #region members

        private SecurableCommandID[] mExtendedSecurityInfo = new SecurableCommandID[0];
        protected bool mCanView = false;
        protected int mUpdates = 0;
        protected bool mItemRemoved = false;

        /// <summary>
        /// When set, ApplyList empties this list before taking the items of the other one.
        /// </summary>
        protected bool mClearBeforeApply = false;

        #endregion members

        #region list access

        public int IndexOf(int id)
        {
            for (int i = 0; i < List.Count; i++)
            {
                BacchusBusinessBase item = List[i] as BacchusBusinessBase;
                if (item != null && item.ID == id)
                    return i;
            }
            return -1;
        }

        public BacchusBusinessBase ItemByID(int id)
        {
            int index = IndexOf(id);
            return index < 0 ? null : (BacchusBusinessBase)List[index];
        }

        public bool Contains(int id)
        {
            return IndexOf(id) >= 0;
        }

        /// <summary>
        /// Whether the list holds the item; ApplyList uses it to skip items already here.
        /// </summary>
        protected virtual bool Contains(BacchusBusinessBase item)
        {
            return base.Contains(item);
        }

        /// <summary>
        /// Merges the items of a newly fetched list of the same type into this one (after
        /// emptying this one when mClearBeforeApply is set).
        /// </summary>
        public virtual void ApplyList(RootCollectionBase collection)
        {
            if (collection == null || collection.GetType() != GetType())
                return;
            BeginUpdate();
            try
            {
                if (mClearBeforeApply)
                    List.Clear();
                foreach (BacchusBusinessBase item in collection)
                {
                    if (!Contains(item))
                        List.Add(item);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// A Deleted event on a subscribed channel takes the item out of the list.
        /// </summary>
        protected override void OnChannelNotification(EventBase evt)
        {
            ChannelEvent channelEvent = evt as ChannelEvent;
            if (channelEvent != null && channelEvent.Name == "Deleted")
            {
                BusinessBase item = channelEvent.Value as BusinessBase;
                if (item != null && Contains(item))
                    Remove(item);
            }
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);

            if (mUpdates == 0)
                OnItemRemoved(EventArgs.Empty);
            else
                mItemRemoved = true;
        }

        #endregion list access

        #region events

        /// <summary>
        /// Raised through OnDataLoaded.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler DataLoaded;

        /// <summary>
        /// Raised after items have been removed; while updates are suspended, once at EndUpdate.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler ItemRemoved;

        protected virtual void OnDataLoaded(EventArgs e)
        {
            if (DataLoaded != null)
                DataLoaded(this, e);
        }

        protected virtual void OnItemRemoved(EventArgs e)
        {
            if (ItemRemoved != null)
                ItemRemoved(this, e);
        }

        #endregion events

        #region update control

        /// <summary>
        /// Suppresses List Changed events until the matching EndUpdate.
        /// </summary>
        public virtual void BeginUpdate()
        {
            mUpdates++;
        }

        /// <summary>
        /// Ends a BeginUpdate: raises a Reset, then ItemRemoved if items were removed meanwhile.
        /// </summary>
        public virtual void EndUpdate()
        {
            mUpdates--;

            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));

            if (mItemRemoved && mUpdates <= 0)
            {
                OnItemRemoved(EventArgs.Empty);
                mItemRemoved = false;
            }
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (mUpdates == 0)
            {
                base.OnListChanged(e);
            }
            else if (mUpdates < 0)
            {
                mUpdates = 0;
            }
        }

        #endregion update control

        #region data access

        public static bool SessionCallRequired
        {
            get
            {
                return CSLA.DataPortal.IsRemotePortal && CodeLocations.OnClient;
            }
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
            ServicedConnectionInfo info = ServerConnectionRetriever.GetConnection(ConnectionID);
            return OblaVo.Bacchus.DataAccess.ConnectionFactory.GetConnection(info.ConnectionString, info.DBType);
        }

        protected override void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
        {
            ApplicationServerClientProxy.DefaultInstance().KeepSessionAlive(IdentityUtils.GetCurrentUserSessionID(), IdentityUtils.GetCurrentUserClientType());
        }

        public Exception DataPortal_OnDataPortalException(DataPortalEventArgs args, DataPortalExceptionEventArgs exceptArgs)
        {
            Exception e = PortalExceptionHandler.HandleException(exceptArgs.Error);
            exceptArgs.Handled = (e == null);
            return e;
        }

        #endregion data access

        #region security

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
            foreach (SecurableCommandID id in mExtendedSecurityInfo)
            {
                if (id == cmd) return true;
            }
            return false;
        }

        #endregion security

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
