/*
 * Presents a wrapped list as a bindable list of LookupItem entries, with locally held extra
 * entries placed in front of it. The element properties for ID, name, path and parent ID are
 * resolved once by reflection, and the indexer turns each wrapped element into a new LookupItem
 * through them. Indexes below the extra-entry count address the extras; higher ones are shifted
 * into the wrapped list. Change events from a wrapped IBindingList are raised again with the same
 * shift.
 */
using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;

using OblaVo.CommonInterfaces;

namespace OblaVo.Bacchus.CommonTypes
{
	public class LookupItemList : IBindingList, IDisposable, ISearchableLookup, ISearchableLookupList
	{
		#region Private Instance Variables
		/// <summary>
		/// The wrapped list. It is an empty ArrayList when the constructor gets null, and null
		/// after Dispose, when members that use it fail.
		/// </summary>
		private IList mList;
		private PropertyInfo mID;
		private PropertyInfo mName;
		private PropertyInfo mCalculatedPath;
		private PropertyInfo mParentID;
		/// <summary>
		/// Extra entries shown before the wrapped list; the constructor always puts the placeholder
		/// entry here first.
		/// </summary>
		private ArrayList mAdditionalList = new ArrayList();
		private bool mDisposed = false;
		#endregion

		#region Private Properties
		/// <summary>
		/// These four private setters look up the property on the return type of the wrapped list's
		/// Item indexer, so a list whose indexer returns object, such as ArrayList, resolves
		/// nothing. Only the Name setter throws on a failed lookup; the others leave their field
		/// null.
		/// </summary>
		private string ID
		{
			get
			{
				return mID.Name;
			}
			set
			{
				mID = null;
				
				if(mList != null)
				{
					PropertyInfo item = mList.GetType().GetProperty("Item");
					mID = item.PropertyType.GetProperty(value);
				}
			}
		}

		private string Name
		{
			get
			{
				return mName.Name;
			}
			set
			{
				mName = null;
				
				if(mList != null)
				{
					PropertyInfo item = mList.GetType().GetProperty("Item");
					mName = item.PropertyType.GetProperty(value);
				}

				if(mName == null)
				{	
					throw new Exception("There is no property existing in the lookup list which matches the Name property required: " + value);
				}
			}
		}

		private string CalculatedPath
		{
			get
			{
				return mCalculatedPath.Name;
			}
			set
			{
				mCalculatedPath = null;
				
				if(mList != null)
				{
					PropertyInfo item = mList.GetType().GetProperty("Item");
					mCalculatedPath = item.PropertyType.GetProperty(value);
				}
			}
		}

		private string ParentID
		{
			get
			{
				return mParentID.Name;
			}
			set
			{
				mParentID = null;
				
				if(mList != null)
				{
					PropertyInfo item = mList.GetType().GetProperty("Item");
					mParentID = item.PropertyType.GetProperty(value);
				}
			}
		}
		#endregion

		#region Constructor
		public LookupItemList(IList list)
			:this("Name", "ID", "FullName", "ParentID", list, null, -1)
		{
		}

		public LookupItemList(IList list, string dummyItemLabel)
			:this("Name", "ID", "FullName", "ParentID", list, dummyItemLabel, -1)
		{
		}

		public LookupItemList(IList list, string dummyItemLabel, int dummyItemID)
			: this("Name", "ID", "FullName", "ParentID", list, dummyItemLabel, dummyItemID)
		{
		}

		public LookupItemList(string name, string id, IList list) :this(name, id, list, null)
		{
		}

		public LookupItemList(string name, string id, IList list, string dummyItemLabel) : this(name, id, String.Empty, String.Empty, list, dummyItemLabel, -1)
		{
		}

		/// <summary>
		/// For a null list, an empty ArrayList is used and no reflection runs. Otherwise Name must
		/// resolve or this throws. The shorter overloads pass String.Empty for path and parent ID,
		/// which resolve to nothing, so items then get an empty path and a null parent.
		/// </summary>
		public LookupItemList(string name, string id, string path, string parentID, IList list, string dummyItemLabel, int dummyItemID)
		{
			if(list != null)
			{
                mList = list;

				IBindingList bindList = mList as IBindingList;
				if(bindList != null)
				{
					// Subscribed here and removed in Dispose, so the wrapper follows the wrapped
					// list's changes until it is disposed.
					bindList.ListChanged += new ListChangedEventHandler(AttachedListChanged);
				}

				Name = name;
				ID = id;
				CalculatedPath = path;
				ParentID = parentID;
			}
			else
			{
				mList = new ArrayList();
			}

			// A null or empty label falls back to the SAnyItemLabel resource. The placeholder also
			// uses the label as its path and takes dummyItemID, which is -1 unless given.
			if(string.IsNullOrEmpty(dummyItemLabel))
			{
				dummyItemLabel = CommonStrings.GetResourceString("SAnyItemLabel");
			}

			LookupItem item = new LookupItem(dummyItemID, dummyItemLabel, dummyItemLabel);
			mAdditionalList.Add(item);
		}

		private void AttachedListChanged(object sender, ListChangedEventArgs e)
		{
			// Shifts indexes past the extras: with one extra entry, a wrapped change at 3 is
			// reported at 4. An OldIndex of -1 stays -1.
			OnListChanged(new ListChangedEventArgs(e.ListChangedType, e.NewIndex + mAdditionalList.Count, e.OldIndex > -1 ? e.OldIndex + mAdditionalList.Count : e.OldIndex));
		}
		#endregion

		#region Methods for public access
		public int AddNewAdditionalItem(string name)
		{
			// IDs count down from the current extra count: after the constructor's placeholder,
			// the first call gets ID -2. Unlike the overload below, it makes no duplicate check.
			LookupItem item = new LookupItem(-(mAdditionalList.Count + 1), name, String.Empty);
			return mAdditionalList.Add(item);
		}

		public int AddNewAdditionalItem(LookupItem item)
		{
			foreach(LookupItem existingItem in mAdditionalList)
			{
				// IDs are compared with object.Equals on the boxed values, so an int 1 and a long
				// 1 differ. A match returns -1 and adds nothing.
				if(object.Equals(item.ID, existingItem.ID))
				{
					return -1;
				}
			}

			// Returns the position within the extras, which is also the overall index because the
			// extras come first.
			return mAdditionalList.Add(item);
		}
		#endregion

		#region IList Members
		public bool IsReadOnly
		{
			get
			{
				return mList.IsReadOnly;
			}
		}

		public object this[int index]
		{
			get
			{
				// With two extras, index 2 maps to wrapped element 0; smaller indexes read the
				// extras directly.
				int localIndex = index - mAdditionalList.Count;

				if(localIndex > -1)
				{
					// Each read builds a fresh LookupItem, so two reads of the same index give
					// different objects. The ID is cast to int, so elements need an int-valued ID
					// property; path and parent ID are read only if they were resolved.
					object item = mList[localIndex];
					int id = (int)mID.GetValue(item, null);
					string name = (string)mName.GetValue(item, null);
					string path = String.Empty;
					if(mCalculatedPath != null)
					{
						path = (string)mCalculatedPath.GetValue(item, null);
					}
					object parentID = null;
					if(mParentID != null)
					{
						parentID = mParentID.GetValue(item, null);
					}

					LookupItem lookupItem = new LookupItem(id, name, path, parentID);
					return lookupItem;
				}
				else
				{
					return mAdditionalList[index];
				}
			}
			set
			{
				// Writes store the value as given, so a wrapped element is replaced by the raw
				// object.
				int localIndex = index - mAdditionalList.Count;

				if(localIndex > -1)
				{
					mList[localIndex] = value;
				}
				else
				{
					mAdditionalList[index] = value;
				}
			}
		}

		public void RemoveAt(int index)
		{
			int localIndex = index - mAdditionalList.Count;

			if(localIndex > -1)
			{
				mList.RemoveAt(localIndex);
			}
			else
			{
				mAdditionalList.RemoveAt(index);
			}
		}

		public void Insert(int index, object value)
		{
			// An index equal to the extra count inserts at the start of the wrapped list.
			int localIndex = index - mAdditionalList.Count;

			if(localIndex > -1)
			{
				mList.Insert(localIndex, value);
			}
			else
			{
				mAdditionalList.Insert(index, value);
			}
		}

		public void Remove(object value)
		{
			// Compares stored objects: the extras are LookupItems, but wrapped entries are raw
			// elements, not the objects the indexer builds.
			if(mAdditionalList.Contains(value))
			{
				mAdditionalList.Remove(value);
			}
			else
			{
				mList.Remove(value);
			}
		}

		public bool Contains(object value)
		{
			if(!mAdditionalList.Contains(value))
			{
				if(!mList.Contains(value))
				{
					return false;
				}
			}

			return true;
		}

		public void Clear()
		{
			// Also clears the wrapped list and the placeholder entry.
			mList.Clear();
			mAdditionalList.Clear();
		}

		public int IndexOf(object value)
		{
			int index = mAdditionalList.IndexOf(value);

			if(index < 0)
			{
				index = mList.IndexOf(value);
			
				if(index > -1)
				{
					return index + mAdditionalList.Count;
				}
			}

			return index;
		}

		public int Add(object value)
		{
			// Only LookupItem values are accepted, and they go to the extras; any other value
			// returns -1 and nothing is added.
			LookupItem item = value as LookupItem;

			if(item != null)
			{
				return AddNewAdditionalItem(item);
			}
			else
			{
				return -1;
			}
		}

		public bool IsFixedSize
		{
			get
			{
				return mList.IsFixedSize;
			}
		}
		#endregion

		#region ICollection Members
		public bool IsSynchronized
		{
			get
			{
				return mList.IsSynchronized;
			}
		}

		public int Count
		{
			get
			{
				return this.mList.Count + mAdditionalList.Count;
			}
		}

		public void CopyTo(Array array, int index)
		{
			// index is the start in array: the extra entries, then the wrapped list, in enumeration order.
			mAdditionalList.CopyTo(array, index);
			mList.CopyTo(array, index + mAdditionalList.Count);
		}

		public object SyncRoot 
		{
			get
			{
				return mList.SyncRoot;
			}
		}
		#endregion

		#region Private classes
		/// <summary>
		/// Walks the extras, then the wrapped list, with one running index. Current yields raw
		/// wrapped elements, and counts are re-read on every call.
		/// </summary>
		private class LookupItemListEnumerator : IEnumerator
		{
			private IList mList1;
			private IList mList2;
			private int mCurrentIndex = -1;

			private LookupItemListEnumerator()
			{
			}

			public LookupItemListEnumerator(IList list1, IList list2)
			{
				mList1 = list1;
				mList2 = list2;
			}

			#region IEnumerator Members

			public void Reset()
			{
				mCurrentIndex = -1;
			}

			public object Current
			{
				get
				{
					// With two extras, running index 3 reads wrapped element 1.
					int localIndex = mCurrentIndex - mList1.Count;

					if(localIndex < 0)
					{
						return this.mList1[this.mCurrentIndex];
					}
					else
					{
                        return this.mList2[localIndex];
					}
				}
			}

			public bool MoveNext()
			{
				mCurrentIndex++;
				if(mCurrentIndex >= (mList1.Count + mList2.Count))
				{
					return false;
				}

				return true;
			}

			#endregion
		}
		#endregion

		#region IEnumerable Members
		public System.Collections.IEnumerator GetEnumerator()
		{
			return new LookupItemListEnumerator(mAdditionalList, mList);
		}

		#endregion

		#region events
		public event ListChangedEventHandler ListChanged;
		
		private void OnListChanged(ListChangedEventArgs e)
		{
			// Raised only from AttachedListChanged, so changes to the extras raise no event.
			if (ListChanged != null)
				ListChanged(this, e);
		}
		#endregion

		#region IBindingList properties
		private IBindingList BindingList
		{
			get 
			{ 
				return this.mList as IBindingList; 
			}
		}
		#endregion

		#region IBindingList Members

		public object AddNew()
		{
			if (BindingList != null)
			{
				return BindingList.AddNew();
			}
			else
			{
				return null;
			}
		}

		public void AddIndex(PropertyDescriptor property)
		{
			throw new NotImplementedException();
		}

		public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			throw new NotImplementedException();
		}

		public int Find(PropertyDescriptor property, object key)
		{
			throw new NotImplementedException();
		}

		public void RemoveIndex(PropertyDescriptor property)
		{
			throw new NotImplementedException();
		}

		public void RemoveSort()
		{
			throw new NotImplementedException();
		}

		public bool AllowNew
		{
			get 
			{ 
				return false; 
			}
		}

		public bool AllowEdit
		{
			get 
			{ 
				return false; 
			}
		}

		public bool AllowRemove
		{
			get 
			{ 
				return false; 
			}
		}

		public bool SupportsChangeNotification
		{
			get 
			{
				return BindingList != null && BindingList.SupportsChangeNotification;
			}
		}

		public bool SupportsSearching
		{
			get 
			{
				return false;
			}
		}

		public bool SupportsSorting
		{
			get 
			{ 
				return false; 
			}
		}

		public bool IsSorted
		{
			get 
			{ 
				return false; 
			}
		}

		public PropertyDescriptor SortProperty
		{
			get { return null; }
		}

		public ListSortDirection SortDirection
		{
			get { return ListSortDirection.Ascending; }
		}

		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!mDisposed)
			{
				if(disposing)
				{
					if(mList != null)
					{
						IBindingList bindList = mList as IBindingList;
						if(bindList != null)
						{
							// A new delegate for the same method and target compares equal, so
							// this removes the handler added in the constructor.
							bindList.ListChanged -= new ListChangedEventHandler(AttachedListChanged);
						}
					}
					mList = null;
				}
			}
			mDisposed = true;
		}

		~LookupItemList()
		{
			Dispose(false);
		}
		#endregion

		#region ISearchableLookup Members

		public ArrayList DisplayableColumns
		{
			get
			{
				// This member and the ones below use the wrapped list when it implements the
				// matching interface; otherwise they return an empty or neutral value.
				ISearchableLookup lookup = mList as ISearchableLookup;
				if (lookup == null)
				{
					return new ArrayList();
				}
				else
				{
					return lookup.DisplayableColumns;
				}
			}
		}

		#endregion

		#region ISearchableLookupList Members

		public string DisplayMember
		{
			get
			{
				ISearchableLookupList lookupList = mList as ISearchableLookupList;
				if (lookupList == null)
				{
					return string.Empty;
				}
				else
				{
					return lookupList.DisplayMember;
				}
			}
		}

		public string ValueMember
		{
			get
			{
				ISearchableLookupList lookupList = mList as ISearchableLookupList;
				if (lookupList == null)
				{
					return string.Empty;
				}
				else
				{
					return lookupList.ValueMember;
				}
			}
		}

		public string ParentMember
		{
			get
			{
				ISearchableLookupList lookupList = mList as ISearchableLookupList;
				if (lookupList == null)
				{
					return string.Empty;
				}
				else
				{
					return lookupList.ParentMember;
				}
			}
		}

		public string SearchDisplayMember
		{
			get
			{
				ISearchableLookupList lookupList = mList as ISearchableLookupList;
				if (lookupList == null)
				{
					return string.Empty;
				}
				else
				{
					return lookupList.SearchDisplayMember;
				}
			}
		}

		public bool IsHierarchical
		{
			get
			{
				ISearchableLookupList lookupList = mList as ISearchableLookupList;
				if (lookupList == null)
				{
					return false;
				}
				else
				{
					return lookupList.IsHierarchical;
				}
			}
		}
		#endregion

		#region ITypedList Members
		public System.ComponentModel.PropertyDescriptorCollection GetItemProperties(System.ComponentModel.PropertyDescriptor[] listAccessors)
		{
			ITypedList typedList = mList as ITypedList;
			if (typedList == null)
			{
				return new PropertyDescriptorCollection(new PropertyDescriptor[] { });
			}
			else
			{
				return typedList.GetItemProperties(listAccessors);
			}
		}

		public string GetListName(System.ComponentModel.PropertyDescriptor[] listAccessors)
		{
			ITypedList typedList = mList as ITypedList;
			if (typedList == null)
			{
				return "Items";
			}
			else
			{
				return typedList.GetListName(listAccessors);
			}
		}
		#endregion
	}
}
