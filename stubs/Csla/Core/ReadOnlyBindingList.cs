// Stands in for CSLA .NET's Csla.Core.ReadOnlyBindingList, written from the calls this product makes.
using System;
using System.ComponentModel;

namespace Csla.Core
{
    /// <summary>
    /// A binding list that refuses adds, removes and replacements while IsReadOnly is true.
    /// </summary>
    [Serializable]
    public abstract class ReadOnlyBindingList<C> : BindingList<C>
    {
        private bool mIsReadOnly = true;

        protected ReadOnlyBindingList()
        {
            AllowNew = false;
            AllowEdit = false;
            AllowRemove = false;
        }

        public bool IsReadOnly
        {
            get { return mIsReadOnly; }
            protected set { mIsReadOnly = value; }
        }

        private void CheckWritable()
        {
            if (mIsReadOnly)
                throw new NotSupportedException("Collection is read-only");
        }

        protected override void InsertItem(int index, C item)
        {
            CheckWritable();
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            CheckWritable();
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, C item)
        {
            CheckWritable();
            base.SetItem(index, item);
        }

        protected override void ClearItems()
        {
            CheckWritable();
            base.ClearItems();
        }
    }
}
