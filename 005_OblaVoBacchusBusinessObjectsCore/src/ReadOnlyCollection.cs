/*
 * Read-only view over an existing IList. The constructor keeps a reference to the caller's list
 * rather than a copy, so later changes made through the original list show through. Read members
 * forward to that list, while every mutating IList member throws NotSupportedException.
 */
using System;
using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// Wraps a list and exposes it as read only. Any attempt to modify the list throws a NotSupportedException.
    /// </summary>
    public class ReadOnlyCollection : IList
    {
        private IList mList;

        public ReadOnlyCollection(IList list)
        {
            // A null list is rejected here, so no forwarding member can meet a null reference
            // later.
            if (list == null)
                throw new ArgumentNullException("list");
            mList = list;
        }

        /// <summary>
        /// The wrapped list.
        /// </summary>
        protected IList List
        {
            get { return mList; }
        }

        /// <summary>
        /// The mutators are implemented explicitly, so Add, Clear, Insert, Remove, RemoveAt and the
        /// indexer can only be reached through an IList reference.
        /// </summary>
        int IList.Add(object value)
        {
            throw new NotSupportedException(Strings.SCollectionIsReadOnly);
        }

        bool IList.Contains(object value)
        {
            return List.Contains(value);
        }

        void IList.Clear()
        {
            throw new NotSupportedException(Strings.SCollectionIsReadOnly);
        }

        int IList.IndexOf(object value)
        {
            return List.IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException(Strings.SCollectionIsReadOnly);
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException(Strings.SCollectionIsReadOnly);
        }

        void IList.RemoveAt(int index)
        {
            throw new NotSupportedException(Strings.SCollectionIsReadOnly);
        }

        /// <summary>
        /// Reads go to the wrapped list, so an out-of-range index fails the way that list fails.
        /// Setting always throws.
        /// </summary>
        object IList.this[int index]
        {
            get { return List[index]; }
            set { throw new NotSupportedException(Strings.SCollectionIsReadOnly); }
        }

        bool IList.IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Reported as fixed size as well as read-only, so IList consumers see that neither adding
        /// nor replacing is allowed.
        /// </summary>
        bool IList.IsFixedSize
        {
            get { return true; }
        }

        public void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }

        public int Count
        {
            get { return List.Count; }
        }

        public object SyncRoot
        {
            get { return List.SyncRoot; }
        }

        public bool IsSynchronized
        {
            get { return List.IsSynchronized; }
        }

        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }
    }
}
