/*
 * Wraps an IBindingList so that data binding sees a list it cannot add to, remove from, sort or
 * index. Every mutating or sorting member throws NotSupportedException with the localized
 * "SCollectionIsReadOnly" text. Find, AllowEdit, change notification, searching and the
 * ListChanged event are passed through to the wrapped list, so bound controls still get change
 * events and can search.
 */
using System;
using System.ComponentModel;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public class BindableReadOnlyCollection : ReadOnlyCollection, IBindingList
	{
		public BindableReadOnlyCollection(IBindingList list) : base(list) {}
		/// <summary>
		/// Casts the base class's List back to IBindingList for every forwarded member.
		/// </summary>
		protected IBindingList BindingList
		{
			get { return List as IBindingList; }
		}

		#region IBindingList members
		/// <summary>
		/// AllowNew is false, so binding code should not call this; if it is called it throws
		/// instead of adding a row.
		/// </summary>
		public object AddNew()
		{
			throw new NotSupportedException(BOStrings.GetResourceString("SCollectionIsReadOnly"));
		}

		public void AddIndex(PropertyDescriptor property)
		{
			throw new NotSupportedException(BOStrings.GetResourceString("SCollectionIsReadOnly"));
		}

		public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			throw new NotSupportedException(BOStrings.GetResourceString("SCollectionIsReadOnly"));
		}

		/// <summary>
		/// Subscriptions are attached straight to the wrapped list, so handlers are raised by that
		/// list and receive its sender.
		/// </summary>
		public event ListChangedEventHandler ListChanged
		{
			add { BindingList.ListChanged += value; }
			remove	{	BindingList.ListChanged -= value; }
		}

		/// <summary>
		/// Searching works only if the wrapped list supports it; check SupportsSearching first.
		/// </summary>
		public int Find(PropertyDescriptor property, object key)
		{
			return BindingList.Find(property, key);
		}

		public void RemoveIndex(PropertyDescriptor property)
		{
			throw new NotSupportedException(BOStrings.GetResourceString("SCollectionIsReadOnly"));
		}

		public void RemoveSort()
		{
			throw new NotSupportedException(BOStrings.GetResourceString("SCollectionIsReadOnly"));
		}
		
		public bool AllowNew
		{
			get { return false; }
		}
		
		/// <summary>
		/// Editing existing items is left to the wrapped list, while adding and removing are always
		/// refused.
		/// </summary>
		public bool AllowEdit
		{
			get { return BindingList.AllowEdit; }
		}

		public bool AllowRemove
		{
			get { return false; }
		}

		public bool SupportsChangeNotification
		{
			get { return BindingList.SupportsChangeNotification; }
		}

		public bool SupportsSearching
		{
			get { return BindingList.SupportsSearching; }
		}

		public bool SupportsSorting
		{
			get { return false; }
		}

		/// <summary>
		/// Unlike most IBindingList implementations, this getter throws instead of returning false;
		/// callers should test SupportsSorting, which is always false, before reading the sort
		/// members.
		/// </summary>
		public bool IsSorted
		{
			get { throw new NotSupportedException(BOStrings.GetResourceString("SCollectionIsReadOnly")); }
		}

		public PropertyDescriptor SortProperty
		{
			get { throw new NotSupportedException(BOStrings.GetResourceString("SCollectionIsReadOnly")); }
		}

		public ListSortDirection SortDirection
		{
			get { throw new NotSupportedException(BOStrings.GetResourceString("SCollectionIsReadOnly")); }
		}
		#endregion
	}
}
