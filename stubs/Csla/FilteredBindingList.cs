// Stands in for CSLA .NET's Csla.FilteredBindingList<T> and Csla.FilterProvider, written from the calls this product makes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Csla
{
    /// <summary>
    /// Decides whether an item (or the value of the filtered property) passes the filter.
    /// </summary>
    public delegate bool FilterProvider(object item, object filter);

    /// <summary>
    /// A view of a list holding the items that pass a filter. Until ApplyFilter it shows all of the
    /// source; a change of a binding source list reapplies the filter.
    /// </summary>
    public class FilteredBindingList<T> : ReadOnlyCollection<T>
    {
        private readonly IList<T> mSource;
        private bool mFiltered;
        private PropertyDescriptor mFilterBy;
        private object mFilter;

        public FilteredBindingList(IList<T> list)
            : base(new List<T>(list))
        {
            mSource = list;
            IBindingList binding = list as IBindingList;
            if (binding != null)
                binding.ListChanged += delegate { Refresh(); };
        }

        public FilteredBindingList(IList<T> list, FilterProvider filterProvider)
            : this(list)
        {
            FilterProvider = filterProvider;
        }

        /// <summary>
        /// The filter method; without one an item passes when its text contains the filter's text.
        /// </summary>
        public FilterProvider FilterProvider { get; set; }

        /// <summary>
        /// Keeps the items whose property value (the item itself when the name is empty) passes the filter.
        /// </summary>
        public void ApplyFilter(string propertyName, object filter)
        {
            mFilterBy = null;
            if (!string.IsNullOrEmpty(propertyName))
            {
                mFilterBy = TypeDescriptor.GetProperties(typeof(T)).Find(propertyName, false);
                if (mFilterBy == null)
                    throw new ArgumentException("No property " + propertyName + " on " + typeof(T).Name, "propertyName");
            }
            mFilter = filter;
            mFiltered = true;
            Refresh();
        }

        private void Refresh()
        {
            Items.Clear();
            foreach (T item in mSource)
            {
                object value = mFilterBy == null ? item : mFilterBy.GetValue(item);
                if (!mFiltered || (FilterProvider != null ? FilterProvider(value, mFilter)
                        : value != null && mFilter != null && value.ToString().Contains(mFilter.ToString())))
                    Items.Add(item);
            }
        }
    }
}
