// Stands in for CSLA .NET's Csla.Core.BusinessBase (the non-generic editable base), written from the calls this product makes.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Csla.Validation;

namespace Csla.Core
{
    /// <summary>
    /// State of an editable business object: new/old, dirty/clean, deleted, child, its validation
    /// rules and broken rules, n-level undo and the data portal methods a subclass overrides.
    /// </summary>
    [Serializable]
    public abstract class BusinessBase : UndoableBase, IEditableObject, ICloneable
    {
        private bool mIsNew = true;
        private bool mIsDeleted;
        private bool mIsDirty = true;
        private BrokenRulesCollection mBrokenRules = new BrokenRulesCollection();
        [NotUndoable]
        private bool mIsChild;
        [NotUndoable]
        private ValidationRules mValidationRules;
        [NotUndoable, NonSerialized]
        private object mParent;
        [NotUndoable]
        private int mEditLevelAdded;
        [NotUndoable]
        private bool mDisableIEditableObject;
        [NotUndoable]
        private bool mBindingEdit;

        #region State

        public bool IsNew
        {
            get { return mIsNew; }
        }

        public bool IsDeleted
        {
            get { return mIsDeleted; }
        }

        public virtual bool IsDirty
        {
            get { return mIsDirty; }
        }

        public virtual bool IsValid
        {
            get { return mBrokenRules.ErrorCount == 0; }
        }

        public virtual bool IsSavable
        {
            get { return IsDirty && IsValid; }
        }

        public bool IsChild
        {
            get { return mIsChild; }
        }

        /// <summary>
        /// The list this object sits in (set when it is added to one), or null.
        /// </summary>
        protected object Parent
        {
            get { return mParent; }
        }

        internal void SetParent(object parent)
        {
            mParent = parent;
        }

        internal int EditLevelAdded
        {
            get { return mEditLevelAdded; }
            set { mEditLevelAdded = value; }
        }

        protected void MarkAsChild()
        {
            mIsChild = true;
        }

        protected virtual void MarkNew()
        {
            mIsNew = true;
            mIsDeleted = false;
            MarkDirty();
        }

        protected virtual void MarkOld()
        {
            mIsNew = false;
            MarkClean();
        }

        protected void MarkDeleted()
        {
            mIsDeleted = true;
            MarkDirty();
        }

        /// <summary>
        /// Takes back a deletion mark; the object stays dirty.
        /// </summary>
        protected void UnDelete()
        {
            mIsDeleted = false;
        }

        internal void DeleteChild()
        {
            MarkDeleted();
        }

        protected void MarkDirty()
        {
            MarkDirty(false);
        }

        protected void MarkDirty(bool suppressEvent)
        {
            mIsDirty = true;
            if (!suppressEvent)
                OnUnknownPropertyChanged();
        }

        protected void MarkClean()
        {
            mIsDirty = false;
            OnUnknownPropertyChanged();
        }

        /// <summary>
        /// Checks the property's rules, marks the object dirty and raises PropertyChanged.
        /// </summary>
        protected virtual void PropertyHasChanged(string propertyName)
        {
            ValidationRules.CheckRules(propertyName);
            MarkDirty(true);
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Called from a property setter: the property name is taken from the calling set_ method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void PropertyHasChanged()
        {
            string name = new StackTrace().GetFrame(1).GetMethod().Name;
            PropertyHasChanged(name.StartsWith("set_") ? name.Substring(4) : name);
        }

        /// <summary>
        /// No authorization rules are ever defined for these objects, so every property may be read and written.
        /// </summary>
        public virtual bool CanReadProperty(string propertyName)
        {
            return true;
        }

        public virtual bool CanWriteProperty(string propertyName)
        {
            return true;
        }

        /// <summary>
        /// Marks a root object for deletion; the next save deletes it.
        /// </summary>
        public virtual void Delete()
        {
            if (IsChild)
                throw new NotSupportedException("Can not directly mark a child object for deletion - use its parent collection");
            MarkDeleted();
        }

        #endregion

        #region Validation

        /// <summary>
        /// The object's rules; AddBusinessRules is called the first time they are needed.
        /// </summary>
        protected ValidationRules ValidationRules
        {
            get
            {
                if (mValidationRules == null)
                {
                    mValidationRules = new ValidationRules(this);
                    AddBusinessRules();
                }
                else if (mValidationRules.Target == null)
                {
                    mValidationRules.Target = this;
                    AddBusinessRules();
                }
                return mValidationRules;
            }
        }

        protected virtual void AddBusinessRules()
        {
        }

        public virtual BrokenRulesCollection BrokenRulesCollection
        {
            get { return mBrokenRules; }
        }

        internal BrokenRulesCollection BrokenRules
        {
            get { return mBrokenRules; }
        }

        #endregion

        #region Undo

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

        /// <summary>
        /// When true, data binding's BeginEdit/CancelEdit/EndEdit calls do nothing.
        /// </summary>
        protected bool DisableIEditableObject
        {
            get { return mDisableIEditableObject; }
            set { mDisableIEditableObject = value; }
        }

        void IEditableObject.BeginEdit()
        {
            if (!mDisableIEditableObject && !mBindingEdit)
            {
                mBindingEdit = true;
                BeginEdit();
            }
        }

        void IEditableObject.CancelEdit()
        {
            if (!mDisableIEditableObject && mBindingEdit)
            {
                mBindingEdit = false;
                CancelEdit();
            }
        }

        void IEditableObject.EndEdit()
        {
            if (!mDisableIEditableObject && mBindingEdit)
            {
                mBindingEdit = false;
                ApplyEdit();
            }
        }

        #endregion

        #region Identity and cloning

        /// <summary>
        /// The value that identifies the object: objects of one type with equal IDs are equal.
        /// </summary>
        protected virtual object GetIdValue()
        {
            return null;
        }

        public override bool Equals(object obj)
        {
            object id = GetIdValue();
            if (id == null || obj == null || obj.GetType() != GetType())
                return ReferenceEquals(this, obj);
            return id.Equals(((BusinessBase)obj).GetIdValue());
        }

        public override int GetHashCode()
        {
            object id = GetIdValue();
            return id == null ? base.GetHashCode() : id.GetHashCode();
        }

        public override string ToString()
        {
            object id = GetIdValue();
            return id == null ? base.ToString() : id.ToString();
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
        }

        protected virtual void OnDeserialized(StreamingContext context)
        {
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

        /// <summary>
        /// Called when a data portal method fails; the exception returned is the one passed on to the caller.
        /// </summary>
        protected virtual Exception DataPortal_OnDataPortalException(DataPortalEventArgs e, Exception ex)
        {
            return ex;
        }

        #endregion
    }
}
