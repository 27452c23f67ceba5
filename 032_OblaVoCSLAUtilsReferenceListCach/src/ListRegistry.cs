/*
 * Keeps one shared table from a list key to a cached read-only collection and a flag saying
 * whether it has been fetched. Callers look an entry up, add an empty one when it is missing, then
 * merge or replace its contents when data arrives. They also flip the flag to mark a fetch as
 * started, finished or failed. The Type and instance overloads turn a type into its ToString()
 * key, so both kinds of key reach the same entries.
 */
using System.Collections;
using System;
using CSLA;
using ReadOnlyCollectionBase = CSLA.ReadOnlyCollectionBase;

namespace OblaVo.CSLAUtils.ReferenceListCache
{
    /// <summary>
    /// Entries are changed in place, so a new IsFetched value is seen through every reference to
    /// the entry.
    /// </summary>
    internal class ListRegistryEntry
    {
        public ReadOnlyCollectionBase Collection;
        public bool IsFetched;

        public ListRegistryEntry(ReadOnlyCollectionBase collection, bool isFetched)
        {
            Collection = collection;
            IsFetched = isFetched;
        }
    }

    public class ListRegistry
    {
        private readonly Hashtable mListCache;
        /// <summary>
        /// Static, so one lock object is shared by every ListRegistry instance.
        /// </summary>
        private static readonly object @lock = new object();

        internal ListRegistry()
        {
            // The synchronized wrapper covers single calls only, so the check-then-add in
            // AddListToCache still takes @lock.
            mListCache = Hashtable.Synchronized(new Hashtable());
        }

        internal void RetrieveList(Type listType, out ReadOnlyCollectionBase list, out bool isFetched)
        {
            RetrieveList(listType.ToString(), out list, out isFetched);
        }

        internal void RetrieveList(string listTypeName, out ReadOnlyCollectionBase list, out bool isFetched)
        {
            // An unknown key gives null and false.
            list = null;
            isFetched = false;
            var registryEntry = RetrieveList(listTypeName);
            if (registryEntry != null)
            {
                list = registryEntry.Collection;
                isFetched = registryEntry.IsFetched;
            }
        }

        private ListRegistryEntry RetrieveList(string listTypeName)
        {
            // The Hashtable indexer returns null for an absent key rather than throwing.
            return (ListRegistryEntry)mListCache[listTypeName];
        }

        internal void AddListToCache(ReadOnlyCollectionBase list, bool isFetched)
        {
            // The key is the runtime type's ToString(), e.g. "Ns.MyList", which matches the Type
            // overloads.
            var type = list.GetType();
            AddListToCache(type.ToString(), list, isFetched);
        }

        internal void AddListToCache(string listTypeName, ReadOnlyCollectionBase list, bool isFetched)
        {
            var registryEntry = RetrieveList(listTypeName);
            if (registryEntry == null)
            {
                lock (@lock)
                {
                    // Re-checked under the lock so two callers racing on one key add a single
                    // entry; the losing call's list and flag are dropped.
                    if (!mListCache.Contains(listTypeName))
                        mListCache.Add(listTypeName, new ListRegistryEntry(list, isFetched));
                }
            }
            else
            {
                //Update our IsFetched Flag
                registryEntry.IsFetched = isFetched;
            }
        }

        internal bool Contains(string listName)
        {
            lock (@lock)
            {
                return mListCache.Contains(listName);
            }
        }

        internal void UpdateCachedList(ReadOnlyCollectionBase newList, bool replace)
        {
            UpdateCachedList(newList.GetType().ToString(), newList, replace);
        }

        internal void UpdateCachedList(string listKey, ReadOnlyCollectionBase newList, bool replace)
        {
            var registryEntry = RetrieveList(listKey);

            if (registryEntry != null)
            {
                // Only collections implementing ICachedList change contents; others keep their old
                // items.
                var cachedList = registryEntry.Collection as ICachedList;
                if (cachedList != null)
                {
                    if (replace)
                    {
                        cachedList.ReplaceList(newList);
                    }
                    else
                    {
                        cachedList.MergeList(newList);
                    }
                }

                // Set true even when nothing was merged, so GetList stops refetching this key.
                registryEntry.IsFetched = true;
            }
        }

        /// <summary>
        /// An unknown key is ignored.
        /// </summary>
        internal void SetListFetched(string listTypeName, bool fetchedValue)
        {
            ListRegistryEntry registryEntry = RetrieveList(listTypeName);
            if (registryEntry != null)
            {
                registryEntry.IsFetched = fetchedValue;
            }
        }

        internal void SetListFetched(Type listType, bool fetchedValue)
        {
            SetListFetched(listType.ToString(), fetchedValue);
        }

        internal void Flush()
        {
            mListCache.Clear();
        }
    }
}
