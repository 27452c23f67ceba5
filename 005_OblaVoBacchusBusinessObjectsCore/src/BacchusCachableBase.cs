/*
 * Lets a cached business object take on the values of a newer copy of the same type. A copy that
 * is still new is treated as a deletion and announced on a channel named after the type. Any other
 * copy has its values copied in.
 */
using System;
using System.Collections;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Core.Components.Interfaces;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// The base object for any cachable CSLA client/server BacchusBusinessBase object
    /// </summary>
    [Serializable]
    public abstract class BacchusCachableBase<T> : BacchusBusinessBase<T>, ICachableObject where T : BacchusCachableBase<T>
    {
        public virtual bool IgnoreDuringMerge => false;

        public object Key => GetIdValue();

        public void ApplyValues(ICachableObject obj)
        {
            // A copy of another runtime type is ignored without error, so nothing is copied or
            // published.
            if (!GetType().Equals(obj.GetType())) return;

            T newObj = (T)obj;

            if (newObj.IsNew)
            {
                // The published value is this cached object, not the incoming copy.
                PublishDeletedEvent(obj as T);
                return;
            }
            ((IBacchusGenericBusinessBase)this).CopyFrom(newObj);
        }

        public ICachableObject Refresh()
        {
            // Builds this object's criteria and fetches a fresh copy through the session.
            return (ICachableObject)Session.Instance().GetObject(NewCriteria()); 
        }

        public ArrayList UpdatedObjectsList => mUpdated;

        public void ApplyValues(object obj)
		{
            if (!GetType().Equals(obj.GetType())) return;

            var newObj = (T)obj;

			if (newObj.IsNew)
			{
			    PublishDeletedEvent(obj as T);
				return;
			}
			CopyFrom(newObj);
		}

        public bool ReauthenticationRequired => base.WasSignatureFailureUserLoggedOut;

        protected virtual void PublishDeletedEvent(T obj)
        {
            SafePublish(obj.GetType().Name, "Deleted", this);
        }
    }
}
