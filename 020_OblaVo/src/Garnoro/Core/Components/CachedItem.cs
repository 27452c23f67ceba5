/*
 * Wraps one cached object in a weak reference, so the cache never keeps it alive, and remembers
 * the object's Key so the entry can still be identified after the object is collected. Refresh and
 * Replace lock on the live object before acting on it. Replace copies new values into the live
 * object, or takes the new object in its place once the old one is gone.
 */
using System;
using OblaVo.Bacchus.Core.Components.Interfaces;

namespace OblaVo.Bacchus.Core.Components
{
    internal class CachedItem
    {
        /// <summary>
        /// A null argument leaves both the reference and the key unset, so IsAlive reports false
        /// and ReferencedObject returns null.
        /// </summary>
        internal CachedItem(ICachableObject businessObject)
        {
            if (businessObject != null)
            {
                mReference = new WeakReference(businessObject);
                mKey = businessObject.Key;
            }
        }
        internal object ReferencedObject
        {
            get
            {
                if (mReference == null)
                {
                    return null;
                }
                return mReference.Target;
            }
            // Assigning null only clears the target of an existing reference and keeps the old
            // key. A value that is not an ICachableObject replaces the reference but also keeps
            // the old key.
            set
            {
                if (value != null)
                {
                    mReference = new WeakReference(value);
                    if (value is ICachableObject)
                    {
                        mKey = ((ICachableObject)value).Key;
                    }
                }
                else if (mReference != null)
                {
                    mReference.Target = value;
                }
            }
        }
        internal bool IsAlive
        {
            get
            {
                if (mReference == null)
                {
                    return false;
                }
                return mReference.IsAlive;
            }
        }
        internal object Key
        {
            get
            {
                return mKey;
            }
        }

        public void Refresh()
        {
            if (ReferencedObject != null)
            {
                lock (ReferencedObject)
                {
                    if (ReferencedObject is ICachableObject)
                    {
                        ((ICachableObject)ReferencedObject).Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Values are copied into the live instance rather than swapping it, so code already
        /// holding that instance sees the new data. A null obj changes nothing while the old object
        /// is alive.
        /// </summary>
        public void Replace(ICachableObject obj)
        {
            if (ReferencedObject != null)
            {
                lock (ReferencedObject)
                {
                    if (obj != null)
                    {
                        ICachableObject cachableObject = ReferencedObject as ICachableObject;
                        if (cachableObject != null)
                        {
                            cachableObject.ApplyValues(obj);
                        }
                    }
                }
            }
            else
            {
                ReferencedObject = obj;
            }
        }
        private WeakReference mReference;
        private object mKey;
    }
}
