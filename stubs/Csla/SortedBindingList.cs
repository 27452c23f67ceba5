// Stands in for CSLA .NET's Csla.SortedBindingList<T>, written from the calls this product makes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Csla
{
    /// <summary>
    /// A view of a list in the order of one of its items' properties. Until ApplySort it shows the
    /// source order; a change of a binding source list reapplies the sort.
    /// </summary>
    public class SortedBindingList<T> : ReadOnlyCollection<T>
    {
        private readonly IList<T> mSource;
        private PropertyDescriptor mSortBy;
        private ListSortDirection mDirection;

        public SortedBindingList(IList<T> list)
            : base(new List<T>(list))
        {
            mSource = list;
            IBindingList binding = list as IBindingList;
            if (binding != null)
                binding.ListChanged += delegate { Refresh(); };
        }

        public void ApplySort(string propertyName, ListSortDirection direction)
        {
            mSortBy = TypeDescriptor.GetProperties(typeof(T)).Find(propertyName, false);
            if (mSortBy == null)
                throw new ArgumentException("No property " + propertyName + " on " + typeof(T).Name, "propertyName");
            mDirection = direction;
            Refresh();
        }

        private void Refresh()
        {
            IEnumerable<T> items = mSource;
            if (mSortBy != null)
                items = mDirection == ListSortDirection.Ascending
                    ? items.OrderBy(item => mSortBy.GetValue(item), Comparer<object>.Default)
                    : items.OrderByDescending(item => mSortBy.GetValue(item), Comparer<object>.Default);
            List<T> view = items.ToList();
            Items.Clear();
            foreach (T item in view)
                Items.Add(item);
        }
    }
}
