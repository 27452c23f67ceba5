/*
 * Keeps lookup lists in a synchronized Hashtable keyed by string, each paired with an IsFetched
 * flag that records whether a fetch has been requested or has finished. AddList inserts a new
 * entry, or only updates the flag of an existing one. UpdateList pours freshly fetched data into
 * the cached list object, so code holding that object sees the change.
 */
using System;
using System.Collections;

namespace OblaVo.Bacchus.Core.Components
{
    internal class ListStore
    {
        private Hashtable mListCache;

        /// <summary>
        /// Guards Contains and the look-up and insert in AddList; the other operations rely on the
        /// synchronized Hashtable alone.
        /// </summary>
        private readonly object locker = new object();

        internal ListStore()
        {
            mListCache = Hashtable.Synchronized(new Hashtable());
        }

        /// <summary>
        /// Both out values default to null and false, so a missing key reads the same as an
        /// unfetched one.
        /// </summary>
        internal void RetrieveList(string listKey, out Interfaces.ICachableLookupList list, out bool isFetched)
        {
            list = null;
            isFetched = false;

            ListStoreEntry entry = RetrieveList(listKey);
            if(entry != null)
            {
                list = entry.List;
                isFetched = entry.IsFetched;
            }
        }

        internal bool Contains(string listName)
        {
            lock ((locker))
            {
                return mListCache.ContainsKey(listName);
            }
        }

        private ListStoreEntry RetrieveList(string listTypeName)
        {
            return (ListStoreEntry)mListCache[listTypeName];
        }

        /// <summary>
        /// The key is the list's runtime type name, so two lists of the same type share one entry.
        /// </summary>
        internal void AddList(Interfaces.ICachableLookupList list, bool isFetched)
        {
            Type lookupType = list.GetType();
            AddList(list, lookupType.Name, isFetched);
        }

        /// <summary>
        /// When the key already exists, the stored list object is kept and only IsFetched is
        /// overwritten; the list argument is then ignored.
        /// </summary>
        internal void AddList(Interfaces.ICachableLookupList list, string key, bool isFetched)
        {
            lock ((locker))
            {
                ListStoreEntry entry = RetrieveList(key);
                if (entry == null)
                {
                    mListCache.Add(key, new ListStoreEntry { List = list, IsFetched = isFetched });
                }
                else
                {
                    entry.IsFetched = isFetched;
                }
            }
        }

        internal void UpdateList(Interfaces.ICachableLookupList newList, bool replace)
        {
            UpdateList(newList, newList.GetType().Name, replace);
        }

        internal void UpdateList(Interfaces.ICachableLookupList newList, string listKey, bool replace)
        {
            ListStoreEntry listStoreEntry = RetrieveList(listKey);
            if (listStoreEntry != null)
            {
                Interfaces.ICachableLookupList cachedList = listStoreEntry.List;
                if (cachedList != null) 
                {
                    // replace true makes the cached list take the new contents through
                    // ReplaceList, while false merges them in through MergeList. Either way the
                    // stored instance stays the same object.
                    if (replace)
                    {
                        cachedList.ReplaceList(newList);
                    }
                    else
                    {
                        cachedList.MergeList(newList);
                    }
                }

                // The entry is marked fetched even when it holds no list.
                listStoreEntry.IsFetched = true;
            }
        }

        internal void SetListFetched(string listTypeName, bool fetchedValue)
        {
            ListStoreEntry listStoreEntry = RetrieveList(listTypeName);
            if (listStoreEntry != null)
            {
                listStoreEntry.IsFetched = fetchedValue;
            }
        }

        internal void Flush()
        {
            mListCache.Clear();
        }

        /// <summary>
        /// Removing a key that is not present does nothing.
        /// </summary>
        internal void RemoveList(string listKey)
        {
            mListCache.Remove(listKey);
        }
    }

    internal class ListStoreEntry
    {
        public Interfaces.ICachableLookupList List
        {
            get; set;
        }

        public bool IsFetched
        {
            get; set;
        }
    }
}
