/*
 * Tracks one business object through a WeakReference together with its mOID, so the garbage
 * collector may reclaim the object while the id stays known. Replace either installs the first
 * instance or copies a newer instance's values into the live one through ICachable.ApplyValues.
 * Refresh asks the live object to reload itself. Both methods lock the referenced object while
 * they work on it. IsAlive reports whether the target is still reachable.
 */
using System;

namespace OblaVo.CSLAUtils.Session {

    internal class CachedObject {
        private WeakReference reference;
        private int id;

        /// <summary>
        /// A null argument leaves both fields unset, so ReferencedObject returns null and IsAlive
        /// returns false until a value is assigned.
        /// </summary>
        internal CachedObject(CSLA.BusinessBase businessObject) {
            if (businessObject != null) {
                this.reference = new WeakReference(businessObject);
                this.id = businessObject.mOID;
            }
        }

        internal object ReferencedObject {
            get {
                if(this.reference == null)
                    return null;
                return this.reference.Target;
            }
            set {
                if(value != null) {
                    this.reference = new WeakReference(value);
                    // A value that is not a BusinessBase keeps the previous id.
                    if(value is CSLA.BusinessBase) {
                        this.id = ((CSLA.BusinessBase)value).mOID;
                        return;
                    }
                }
                else {
                    // Clearing keeps the same WeakReference instance with a null target, so
                    // IsAlive then reports false.
                    if(this.reference != null)
                        this.reference.Target = null;
                }
            }
        }

        internal bool IsAlive {
            get {
                if(this.reference == null)
                    return false;
                return this.reference.IsAlive;
            }
        }

        internal int ID {
            get {
                return this.id;
            }
        }

        public void Refresh() {
            if(this.ReferencedObject != null) {
                lock(this.ReferencedObject) {
                    if(this.ReferencedObject  is CSLA.ICachable) {
                        CSLA.ICachable cached = (CSLA.ICachable)this.ReferencedObject;
                        cached.Refresh();
                    }
                }
            }

        }
        public void Replace(CSLA.BusinessBase obj) {
            if(this.ReferencedObject != null) {
                lock(this.ReferencedObject) {
                    if (obj != null) {
                        CSLA.ICachable cacheable = (this.ReferencedObject as CSLA.ICachable);
                        if (cacheable != null)
                            cacheable.ApplyValues(obj);
                    }
                }
            }
            else {
                this.ReferencedObject = obj;
            }
        }
    }
}
