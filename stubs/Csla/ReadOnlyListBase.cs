// Stands in for CSLA .NET's Csla.ReadOnlyListBase<T, C>, written from the calls this product makes.
using System;
using System.Runtime.Serialization;
using Csla.Core;

namespace Csla
{
    /// <summary>
    /// Read-only list of type T holding C items, loaded through the data portal.
    /// </summary>
    [Serializable]
    public abstract class ReadOnlyListBase<T, C> : ReadOnlyBindingList<C>, ICloneable
        where T : ReadOnlyListBase<T, C>
    {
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
            OnDeserializedObject(context);
        }

        protected virtual void OnDeserializedObject(StreamingContext context)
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
