using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

using CSLA;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using ReadOnlyCollectionBase = CSLA.ReadOnlyCollectionBase;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Base of the read-only lists of BacchusReadOnlyBase items: security, update control, the
    /// current user's connection, and the cache's replace/merge of a newly fetched copy.
    /// </summary>
    [Serializable]
    public class BacchusReadOnlyCollectionBase : ActiveReadOnlyCollectionBase, ISecurable, ITypedList, ICachedList
    {
        #region members

        private SecurableCommandID[] mExtendedSecurityInfo = new SecurableCommandID[0];
        protected bool mCanView = false;
        protected int mUpdates = 0;

        #endregion members

        #region list access

        /// <summary>
        /// The position of the item with the given ID, or -1.
        /// </summary>
        public int IndexOf(int id)
        {
            for (int i = 0; i < List.Count; i++)
            {
                BacchusReadOnlyBase item = List[i] as BacchusReadOnlyBase;
                if (item != null && item.ID == id)
                    return i;
            }
            return -1;
        }

        public object ObjectByIndex(int index)
        {
            return List[index];
        }

        /// <summary>
        /// Adds an item; the list is unlocked for the add and left as it was.
        /// </summary>
        protected void Add(BacchusReadOnlyBase item)
        {
            bool locked = Locked;
            Locked = false;
            try
            {
                List.Add(item);
            }
            finally
            {
                Locked = locked;
            }
        }

        /// <summary>
        /// Removes an item; the list is unlocked for the removal and left as it was.
        /// </summary>
        protected void Remove(BacchusReadOnlyBase item)
        {
            bool locked = Locked;
            Locked = false;
            try
            {
                List.Remove(item);
            }
            finally
            {
                Locked = locked;
            }
        }

        /// <summary>
        /// Each item added gets this list as its parent, so its security checks fall back on the
        /// list's.
        /// </summary>
        protected override void OnInsertComplete(int index, object val)
        {
            base.OnInsertComplete(index, val);
            BacchusReadOnlyBase item = val as BacchusReadOnlyBase;
            if (item != null)
                item.Parent = this;
        }

        /// <summary>
        /// The parent links are not serialized; they are set again for every item.
        /// </summary>
        protected override void OnDeserialized()
        {
            base.OnDeserialized();
            foreach (object val in List)
            {
                BacchusReadOnlyBase item = val as BacchusReadOnlyBase;
                if (item != null)
                    item.Parent = this;
            }
        }

        #endregion list access

        #region update control

        /// <summary>
        /// Suppresses List Changed events until the matching EndUpdate.
        /// </summary>
        public virtual void BeginUpdate()
        {
            mUpdates++;
        }

        /// <summary>
        /// Ends a BeginUpdate; the last one raises a single Reset.
        /// </summary>
        public virtual void EndUpdate()
        {
            mUpdates--;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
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

        #region cached list

        /// <summary>
        /// Takes over the items of a newly fetched list of the same type.
        /// </summary>
        public virtual void ReplaceList(ReadOnlyCollectionBase list)
        {
            if (list == null || list.GetType() != GetType())
                return;
            BeginUpdate();
            bool locked = Locked;
            Locked = false;
            try
            {
                List.Clear();
                foreach (object item in list)
                    List.Add(item);
            }
            finally
            {
                Locked = locked;
                EndUpdate();
            }
        }

        /// <summary>
        /// Adds a copy of each item of a newly fetched list of the same type that is not here yet
        /// and applies the values of the others to the items held.
        /// </summary>
        public virtual void MergeList(ReadOnlyCollectionBase list)
        {
            if (list == null || list.GetType() != GetType())
                return;
            BeginUpdate();
            bool locked = Locked;
            Locked = false;
            try
            {
                foreach (BacchusReadOnlyBase item in list)
                {
                    int index = IndexOf(item.ID);
                    if (index < 0)
                        List.Add(item.Clone());
                    else
                        ((BacchusReadOnlyBase)List[index]).ApplyValues(item);
                }
            }
            finally
            {
                Locked = locked;
                EndUpdate();
            }
        }

        public virtual void Refresh()
        {
        }

        /// <summary>
        /// Makes this list match the given one of the same type: items missing there are removed,
        /// new ones added, the others take the given list's values. True when anything changed.
        /// </summary>
        protected internal bool CopyTo(BacchusReadOnlyCollectionBase coll)
        {
            if (coll == null || coll.GetType() != this.GetType())
                return false;

            bool changed = false;
            bool locked = Locked;
            Locked = false;
            try
            {
                ArrayList removeList = new ArrayList();
                foreach (BacchusReadOnlyBase item in List)
                {
                    if (coll.IndexOf(item.ID) < 0)
                        removeList.Add(item);
                }
                changed = (removeList.Count > 0);
                foreach (BacchusReadOnlyBase item in removeList)
                    List.Remove(item);

                foreach (BacchusReadOnlyBase item in coll)
                {
                    int index = IndexOf(item.ID);
                    if (index < 0)
                    {
                        List.Add(item.Clone());
                        changed = true;
                    }
                    else
                    {
                        changed |= ((BacchusReadOnlyBase)List[index]).CopyTo(item);
                    }
                }
            }
            finally
            {
                Locked = locked;
            }
            return changed;
        }

        #endregion cached list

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
