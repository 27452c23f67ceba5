using System;
using System.Collections;
using OblaVo.CSLAUtils.TypeFactory;
using CSLA;

namespace OblaVo.CSLAUtils.Session {
    
    /// <summary>
    /// This is a custom cache for keeping business objects in.
    /// The GC determines when an object gets released, and the cache
    /// is updated to reflect this.
    /// </summary>
    public sealed class ObjectRegistry {
        /// <summary>
        /// Baskets are kept per cache key, by default the object type, and each holds CachedObject
        /// entries keyed by mOID.
        /// </summary>
        internal delegate void MergeDelegate(CSLA.BusinessBase obj);
        // The cache itself
        private Hashtable mCacheList;
        // Weak references to the live objects
        private ArrayList mLiveRecords;

        // In order to make this algorithm scale, we use a weak reference 
        // to determine whether we should run the compaction routine. By
        // using a weak reference, we can "let" it get garbage collected
        // by forcing a gc.collect.
        private WeakReference gcIndicator;

        #region Constructors

        /// <summary>
        /// Creates a new cache
        /// </summary>
        public ObjectRegistry() {
            this.mCacheList = Hashtable.Synchronized(new Hashtable());
            this.mLiveRecords = ArrayList.Synchronized(new ArrayList());
            // gcIndicator points at a boxed int only it references, so it dies at the next
            // collection and tells CompactCache a GC has happened.
            this.gcIndicator = new WeakReference(0);
        }
        #endregion

        #region Base methods

        /// <summary>
        /// Clears the cache of all entries
        /// </summary>
        public void Clear() {
            this.mCacheList.Clear();
            mLiveRecords.Clear();
            this.gcIndicator = new WeakReference(0);
        }
        #endregion
        #region Cache handling methods
        /// <summary>
        /// Merges an object with cached objects (if any)
        /// </summary>
        /// <param name="obj">Object to merge</param>
        public void Merge(BusinessBase obj) {
            // The object is stored or merged first, then the objects it reports as updated are
            // refreshed, then the cache is possibly compacted.
            this.Add(obj);
            this.ProcessUpdatedObjectList(obj);
            this.CompactCache();
    }

        /// <summary>
        /// Merges a list of objects with the corresponding cached objects.
        /// </summary>
        /// <param name="list">List to merge</param>
        public void Merge(IList list) {

            if (list == null)
                throw new ArgumentNullException("list");

            // Only the first element is tested for ICachable; a list whose first item is not
            // cachable is left unmerged entirely.
            if (list.Count > 0 && list[0] is ICachable) {
                BusinessBase item = null;

                for (int i = 0; i < list.Count; i++) {
                    item = list[i] as BusinessBase;
                    if (item != null) {
                        // Each slot is replaced with the instance already cached, so the caller's
                        // list ends up pointing at shared objects.
                        list[i] = this.Add(item);
                        this.ProcessUpdatedObjectList(item);
                    }
                }
            }
            this.CompactCache();
        }

        /// <summary>
        /// Refreshes an item in the cache (if present) with a new type and id.
        /// </summary>
        /// <param name="updatedTypeName"></param>
        /// <param name="objectKey"></param>
        public void RefreshItem(string updatedTypeName, int objectKey) {
            // Unknown type names are ignored silently.
            Type t = ObjectTypeFactory.Instance.GetType(updatedTypeName);

            if (t != null) {
                this.Add(t, objectKey);
            }
        }

        /// <summary>
        /// Iterates through the updated list and refreshes cache if needed.
        /// </summary>
        /// <param name="busObj"></param>
        private void ProcessUpdatedObjectList(BusinessBase busObj) {
            // UpdatedList is cleared afterwards, so the same updates are not applied twice if the
            // object is merged again.
            if (busObj.UpdatedList.Count > 0) {
                foreach (UpdatedObject updatedItem in busObj.UpdatedList) {
                    Type updatedType = updatedItem.Type;
                    if (updatedType == null)
                        updatedType = ObjectTypeFactory.Instance.GetType(updatedItem.TypeName);

                    if (updatedType != null) {
                        this.Add(updatedType, updatedItem.ID);
                    }
                }

                busObj.UpdatedList.Clear();
            }
        }


        /// <summary>
        /// Refresh a cached object by forced GC or disconnection
        /// </summary>
        /// <param name="cacheKey">Key for the cache list basket</param>
        /// <param name="objectKey">Actual key value</param>
        public void Add(object cacheKey, int objectKey) {
            // Refreshes an existing entry only and does nothing when the basket or the id is not
            // cached.
            Hashtable cacheList = null;
            bool lockObtained = false;

            do {
                lock (this.mCacheList.SyncRoot) {
                    if (!this.mCacheList.Contains(cacheKey)) {
                        return;
                    }

                    cacheList = (Hashtable)this.mCacheList[cacheKey];
                    // TryEnter inside the SyncRoot lock plus a yield and retry outside it avoids
                    // waiting on a basket while holding the outer lock, which could deadlock with
                    // CompactCache.
                    lockObtained = System.Threading.Monitor.TryEnter(cacheList);
                }

                if (!lockObtained) {
                    // Sleep(0) gives up the rest of the time slice so the holder of the lock can
                    // finish.
                    System.Threading.Thread.Sleep(0);
                }
            }
            while (!lockObtained);

            try {
                CachedObject cacheValue = null;

                lockObtained = false;
                do {
                    lock (cacheList.SyncRoot) {
                        if (!cacheList.Contains(objectKey)) {
                            return;
                        }

                        cacheValue = (CachedObject)cacheList[objectKey];
                        lockObtained = System.Threading.Monitor.TryEnter(cacheValue);
                    }

                    if (!lockObtained) {
                        System.Threading.Thread.Sleep(0);
                    }
                }
                while (!lockObtained);

                try {
                    cacheValue.Refresh();
                } catch {
                    cacheList.Remove(cacheKey);
                    throw;
                } finally {
                    System.Threading.Monitor.Exit(cacheValue);
                }

            } finally {
                System.Threading.Monitor.Exit(cacheList);
            }
        }

        /// <summary>
        /// Adds a new object to the cache unless it already exists.
        /// If it already exists, the new value is merged into the old.
        /// If no value is passed (null), an ArgumentNullException is thrown.
        /// </summary>
        /// <param name="value">The new value to store in the cache</param>
        public object Add(BusinessBase value) {

            if (value == null)
                throw new ArgumentNullException("value");

            // The runtime type is the default basket, so objects of different types with the same
            // mOID never collide.
            Type cacheKey = value.GetType();
            return Add(cacheKey, value);

        }

        // Same, but custom cacheKey
        public object Add(object cacheKey, BusinessBase value) {

            if (value == null)
                throw new ArgumentNullException("value");

            if (cacheKey == null)
                throw new ArgumentNullException("cacheKey");

            Hashtable cacheList = null;
            bool lockObtained = false;

            do {
                lock (this.mCacheList.SyncRoot) {
                    if (!this.mCacheList.Contains(cacheKey)) {
                        cacheList = new Hashtable();
                        this.mCacheList[cacheKey] = cacheList;
                    } else {
                        cacheList = (Hashtable)this.mCacheList[cacheKey];
                    }

                    lockObtained = System.Threading.Monitor.TryEnter(cacheList);
                }

                if (!lockObtained) {
                    System.Threading.Thread.Sleep(0);
                }
            }
            while (!lockObtained);

            try {
                CachedObject cacheValue = null;

                lockObtained = false;
                do {
                    lock (cacheList.SyncRoot) {
                        if (!cacheList.Contains(value.mOID)) {
                            // The entry is created empty and filled by Replace below, so the slot
                            // exists before another thread can race to add the same id.
                            cacheValue = new CachedObject(null);
                            cacheList[value.mOID] = cacheValue;
                        } else {
                            cacheValue = (CachedObject)cacheList[value.mOID];
                        }

                        lockObtained = System.Threading.Monitor.TryEnter(cacheValue);
                    }

                    if (!lockObtained) {
                        System.Threading.Thread.Sleep(0);
                    }
                }
                while (!lockObtained);

                try {
                    // Adding the weak ref of BusinessBase type to the lifecycle cache
                    this.mLiveRecords.Add(cacheValue);
                    // Finally, after adding all needed references, modify the existing data or create a new cache item.
                    cacheValue.Replace(value);
                    cacheList[value.mOID] = cacheValue;

                    // Returns the instance that was already cached when there was one, not the
                    // value passed in.
                    return cacheValue.ReferencedObject;

                } catch {
                    cacheList.Remove(value.mOID);
                    throw;
                } finally {
                    System.Threading.Monitor.Exit(cacheValue);
                }

            } finally {
                System.Threading.Monitor.Exit(cacheList);
            }
        }

        /// <summary>
        /// Retrieves an object from the cache using the specified key
        /// </summary>
        /// <param name="cacheKey">Key for the cache list basket</param>
        /// <param name="key">Actual key value</param>
        /// <returns>The object from the cache</returns>
        public object GetData(object cacheKey, int key) {
            // Lookup also creates an empty basket for an unseen key, so an unknown key leaves an
            // empty basket behind.
            Hashtable cacheList = null;
            bool lockObtained = false;

            do {
                lock (this.mCacheList.SyncRoot) {
                    if (!this.mCacheList.Contains(cacheKey)) {
                        cacheList = new Hashtable();
                        this.mCacheList[cacheKey] = cacheList;
                    } else {
                        cacheList = (Hashtable)this.mCacheList[cacheKey];
                    }

                    lockObtained = System.Threading.Monitor.TryEnter(cacheList);
                }

                if (!lockObtained)
                    System.Threading.Thread.Sleep(0);
            }
            while (!lockObtained);

            try {
                CachedObject cacheValue = null;
                lockObtained = false;

                do {
                    lock (cacheList.SyncRoot) {
                        cacheValue = (CachedObject)cacheList[key];
                        // The helper returns true when nothing is stored under this key, which
                        // leads to the null result.
                        if (IsObjectInCache(cacheValue))
                            return null;

                        lockObtained = System.Threading.Monitor.TryEnter(cacheValue);
                    }
                    if (!lockObtained) {
                        System.Threading.Thread.Sleep(0);
                    }

                }
                while (!lockObtained);


                try {
                    // A collected entry is removed while it is looked up, so later lookups skip
                    // the dead slot.
                    if (!cacheValue.IsAlive) {
                        cacheList.Remove(key);
                        return null;
                    } else {
                        return cacheValue.ReferencedObject;
                    }


                } finally {
                    System.Threading.Monitor.Exit(cacheValue);
                }
            } finally {
                System.Threading.Monitor.Exit(cacheList);
            }
        }
        private static bool IsObjectInCache(CachedObject cacheItemBeforeLock) {
            return cacheItemBeforeLock == null;
        }


        /// <summary>
        /// A full pass runs only when a GC has happened since the last pass or the live count is a
        /// multiple of 10; otherwise it re-arms the indicator and returns.
        /// </summary>
        private void CompactCache() {
            lock (this.gcIndicator) {
                // Only run every 10 loops, and wait until Gen0 is empty
                if (!this.gcIndicator.IsAlive && this.mLiveRecords.Count % 10 != 0) {
                    // Assigning a fresh boxed int re-arms the indicator, so the next collection
                    // marks it dead again.
                    this.gcIndicator.Target = 1;
                    return;
                }
            }

            // Collects the entries still alive, which become the new mLiveRecords once the scan is
            // done.
            ArrayList lives = new ArrayList();
            ArrayList dead = new ArrayList();

            lock (this.mCacheList.SyncRoot) {

                foreach (object key in this.mCacheList.Keys) {
                    bool lockObtained = false;
                    Hashtable basket = (Hashtable)this.mCacheList[key];
                    try {
                        // Due to threading, we need to verify that the
                        // basket has not been replaced after we got the lock;
                        // if so, we need to get the correct lock and try again
                        do {
                            basket = (Hashtable)this.mCacheList[key];

                            // The outer SyncRoot is held across the whole scan, so this blocking
                            // retry runs without yielding.
                            lockObtained = System.Threading.Monitor.TryEnter(basket);
                        }
                        while (!lockObtained);


                        foreach (object basketKey in basket.Keys) {
                            CachedObject cacheValue = null;
                            bool objLockObtained = false;

                            do {
                                lock (basket.SyncRoot) {
                                    if (basket.Contains(basketKey)) {
                                        cacheValue = (CachedObject)basket[basketKey];
                                    }

                                    objLockObtained = System.Threading.Monitor.TryEnter(cacheValue);
                                }

                                if (!objLockObtained)
                                    System.Threading.Thread.Sleep(0);
                            }
                            while (!objLockObtained);

                            try {
                                this.mLiveRecords.Add(cacheValue);
                                if (!cacheValue.IsAlive)
                                    dead.Add(cacheValue.ID);
                                else
                                    lives.Add(cacheValue);
                            } catch {
                                basket.Remove(key);
                                throw;
                            } finally {
                                System.Threading.Monitor.Exit(cacheValue);
                            }

                        }

                        // Dead ids are removed after the key enumeration ends, because removing
                        // from a Hashtable while enumerating it throws.
                        foreach (int deadKey in dead) {
                            basket.Remove(deadKey);
                        }

                        dead.Clear();

                    } finally {
                        if (lockObtained) {
                            System.Threading.Monitor.Exit(basket);
                        }
                    }

                }
                // Replacing the list shrinks it to entries that are still alive, which also resets
                // the modulo-10 count.
                this.mLiveRecords = ArrayList.Synchronized(lives);

                lock (this.gcIndicator) {
                    this.gcIndicator.Target = 1;
                }
            }
        }

        #endregion
    }
}
