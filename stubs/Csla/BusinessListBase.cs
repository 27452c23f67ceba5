// Stands in for CSLA .NET's Csla.BusinessListBase<T, C>, written from the calls this product makes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Csla.Core;
using Csla.Validation;

namespace Csla
{
    /// <summary>
    /// Editable list of editable children. A removed child is marked deleted and kept in DeletedList
    /// until the list is saved; n-level undo covers the children and the removals.
    /// </summary>
    [Serializable]
    public abstract class BusinessListBase<T, C> : BindingList<C>, IUndoableObject, ICloneable
        where T : BusinessListBase<T, C>
        where C : Core.BusinessBase
    {
        private List<C> mDeletedList;
        private bool mIsChild;
        private int mEditLevel;

        protected List<C> DeletedList
        {
            get
            {
                if (mDeletedList == null)
                    mDeletedList = new List<C>();
                return mDeletedList;
            }
        }

        public bool ContainsDeleted(C item)
        {
            return DeletedList.Contains(item);
        }

        public bool IsChild
        {
            get { return mIsChild; }
        }

        protected void MarkAsChild()
        {
            mIsChild = true;
        }

        public virtual bool IsDirty
        {
            get
            {
                if (DeletedList.Count > 0)
                    return true;
                foreach (C child in this)
                    if (child.IsDirty)
                        return true;
                return false;
            }
        }

        public virtual bool IsValid
        {
            get
            {
                foreach (C child in this)
                    if (!child.IsValid)
                        return false;
                return true;
            }
        }

        #region Insert and remove

        /// <summary>
        /// Unlike CSLA, which throws InvalidOperationException when the item is not marked as a
        /// child, this stub inserts any item.
        /// </summary>
        protected override void InsertItem(int index, C item)
        {
            item.EditLevelAdded = mEditLevel;
            item.SetParent(this);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            C child = this[index];
            base.RemoveItem(index);
            child.DeleteChild();
            if (!DeletedList.Contains(child))
                DeletedList.Add(child);
        }

        /// <summary>
        /// Takes the child out of the list (and out of DeletedList) without marking it deleted.
        /// </summary>
        protected void CompletelyRemoveChild(C child)
        {
            int index = IndexOf(child);
            if (index >= 0)
                base.RemoveItem(index);
            DeletedList.Remove(child);
        }

        #endregion

        #region Undo

        protected int EditLevel
        {
            get { return mEditLevel; }
        }

        public void BeginEdit()
        {
            ((IUndoableObject)this).CopyState();
        }

        public void CancelEdit()
        {
            ((IUndoableObject)this).UndoChanges();
        }

        public void ApplyEdit()
        {
            ((IUndoableObject)this).AcceptChanges();
        }

        void IUndoableObject.CopyState()
        {
            mEditLevel++;
            foreach (C child in this)
                ((IUndoableObject)child).CopyState();
            foreach (C child in DeletedList)
                ((IUndoableObject)child).CopyState();
        }

        /// <summary>
        /// Children take back their own changes; those added since BeginEdit leave the list, those
        /// removed since come back.
        /// </summary>
        void IUndoableObject.UndoChanges()
        {
            if (mEditLevel == 0)
                return;
            mEditLevel--;
            bool raise = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            try
            {
                for (int i = Count - 1; i >= 0; i--)
                {
                    C child = this[i];
                    ((IUndoableObject)child).UndoChanges();
                    if (child.EditLevelAdded > mEditLevel)
                        base.RemoveItem(i);
                }
                for (int i = DeletedList.Count - 1; i >= 0; i--)
                {
                    C child = DeletedList[i];
                    ((IUndoableObject)child).UndoChanges();
                    if (child.EditLevelAdded > mEditLevel)
                        DeletedList.RemoveAt(i);
                    else if (!child.IsDeleted)
                    {
                        DeletedList.RemoveAt(i);
                        base.InsertItem(Count, child);
                    }
                }
            }
            finally
            {
                RaiseListChangedEvents = raise;
            }
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        void IUndoableObject.AcceptChanges()
        {
            if (mEditLevel == 0)
                return;
            mEditLevel--;
            foreach (C child in this)
            {
                ((IUndoableObject)child).AcceptChanges();
                if (child.EditLevelAdded > mEditLevel)
                    child.EditLevelAdded = mEditLevel;
            }
            for (int i = DeletedList.Count - 1; i >= 0; i--)
            {
                C child = DeletedList[i];
                ((IUndoableObject)child).AcceptChanges();
                if (child.EditLevelAdded > mEditLevel)
                    DeletedList.RemoveAt(i);
            }
        }

        #endregion

        #region Save and clone

        public virtual T Save()
        {
            if (IsChild)
                throw new NotSupportedException("Can not directly save a child list");
            if (mEditLevel > 0)
                throw new ValidationException("Object is still being edited and can not be saved");
            if (!IsValid)
                throw new ValidationException("Object is not valid and can not be saved");
            return IsDirty ? (T)DataPortal.Update(this) : (T)this;
        }

        public virtual T Clone()
        {
            return (T)GetClone();
        }

        protected virtual object GetClone()
        {
            return ObjectCloner.Clone(this);
        }

        object ICloneable.Clone()
        {
            return GetClone();
        }

        [OnDeserialized]
        private void OnDeserializedHandler(StreamingContext context)
        {
            OnDeserialized(context);
            SetChildParentReferences();
        }

        protected virtual void OnDeserialized(StreamingContext context)
        {
        }

        /// <summary>
        /// Gives the children (in the list and deleted) this list as parent again after deserialization.
        /// </summary>
        protected virtual void SetChildParentReferences()
        {
            foreach (C child in this)
                child.SetParent(this);
            foreach (C child in DeletedList)
                child.SetParent(this);
        }

        #endregion

        #region Data portal methods

        protected virtual void DataPortal_Fetch(object criteria)
        {
            throw new NotSupportedException("Invalid operation - fetch not allowed");
        }

        protected virtual void DataPortal_Update()
        {
            throw new NotSupportedException("Invalid operation - update not allowed");
        }

        protected virtual void DataPortal_OnDataPortalInvoke(DataPortalEventArgs e)
        {
        }

        protected virtual void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs e)
        {
        }

        protected virtual Exception DataPortal_OnDataPortalException(DataPortalEventArgs e, Exception ex)
        {
            return ex;
        }

        #endregion
    }
}
