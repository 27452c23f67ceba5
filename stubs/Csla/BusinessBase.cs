// Stands in for CSLA .NET's Csla.BusinessBase<T>, written from the calls this product makes.
using System;
using Csla.Core;
using Csla.Validation;

namespace Csla
{
    /// <summary>
    /// Editable root or child business object of type T.
    /// </summary>
    [Serializable]
    public abstract class BusinessBase<T> : Core.BusinessBase where T : BusinessBase<T>
    {
        [NonSerialized, NotUndoable]
        private EventHandler<SavedEventArgs> mSaved;

        public event EventHandler<SavedEventArgs> Saved
        {
            add { mSaved = (EventHandler<SavedEventArgs>)Delegate.Combine(mSaved, value); }
            remove { mSaved = (EventHandler<SavedEventArgs>)Delegate.Remove(mSaved, value); }
        }

        protected void OnSaved(T newObject)
        {
            if (mSaved != null)
                mSaved(this, new SavedEventArgs(newObject));
        }

        /// <summary>
        /// Saves a root object through the data portal and returns the object the portal gives back.
        /// A clean object is returned as it is.
        /// </summary>
        public virtual T Save()
        {
            if (IsChild)
                throw new NotSupportedException("Can not directly save a child object");
            if (EditLevel > 0)
                throw new ValidationException("Object is still being edited and can not be saved");
            if (!IsValid && !IsDeleted)
                throw new ValidationException("Object is not valid and can not be saved");
            T result = IsDirty ? (T)DataPortal.Update(this) : (T)this;
            OnSaved(result);
            return result;
        }

        public virtual T Clone()
        {
            return (T)GetClone();
        }
    }
}
