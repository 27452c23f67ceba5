using System;
using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Read-only view of a list: reading passes through to the list, every change throws.
    /// </summary>
    public class ReadOnlyCollection : IList
    {
        /// <summary>
        /// The wrapped list is held by reference, so changes made to it elsewhere show through this
        /// view.
        /// </summary>
        private IList mList;

        public ReadOnlyCollection(IList list)
        {
            // Rejected here, so no member needs its own null check.
            if (list == null)
                throw new ArgumentNullException("list");
            mList = list;
        }

        protected IList List
        {
            get { return mList; }
        }

        /// <summary>
        /// The mutators are explicit implementations, reachable only through an IList reference,
        /// and all of them throw.
        /// </summary>
        int IList.Add(object value)
        {
            throw new NotSupportedException(BOStrings.GetResourceString("SCollectionIsReadOnly"));
        }

        bool IList.Contains(object value)
        {
            return List.Contains(value);
        }

        void IList.Clear()
        {
            throw new NotSupportedException(BOStrings.GetResourceString("SCollectionIsReadOnly"));
        }

        int IList.IndexOf(object value)
        {
            return List.IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException(BOStrings.GetResourceString("SCollectionIsReadOnly"));
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException(BOStrings.GetResourceString("SCollectionIsReadOnly"));
        }

        void IList.RemoveAt(int index)
        {
            throw new NotSupportedException(BOStrings.GetResourceString("SCollectionIsReadOnly"));
        }

        object IList.this[int index]
        {
            get { return List[index]; }
            set { throw new NotSupportedException(BOStrings.GetResourceString("SCollectionIsReadOnly")); }
        }

        bool IList.IsReadOnly
        {
            get { return true; }
        }

        bool IList.IsFixedSize
        {
            // Reports fixed size because Add and Remove throw; Count can still change when the
            // wrapped list changes.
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
            // Locking on this view's SyncRoot locks the same object as locking the wrapped list.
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
