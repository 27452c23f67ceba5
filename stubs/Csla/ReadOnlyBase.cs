// Stands in for CSLA .NET's Csla.ReadOnlyBase<T>, written from the calls this product makes.
using System;
using System.Runtime.Serialization;
using Csla.Core;

namespace Csla
{
    /// <summary>
    /// Read-only business object of type T, loaded through the data portal.
    /// </summary>
    [Serializable]
    public abstract class ReadOnlyBase<T> : ICloneable where T : ReadOnlyBase<T>
    {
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
            return id.Equals(((T)obj).GetIdValue());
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

        /// <summary>
        /// No authorization rules are ever defined for these objects, so every property may be read.
        /// </summary>
        public virtual bool CanReadProperty(string propertyName)
        {
            return true;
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
        }

        protected virtual void OnDeserialized(StreamingContext context)
        {
        }

        protected virtual void DataPortal_Fetch(object criteria)
        {
            throw new NotSupportedException("Invalid operation - fetch not allowed");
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
    }
}
