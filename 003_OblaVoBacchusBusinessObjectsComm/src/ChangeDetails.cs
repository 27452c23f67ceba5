/*
 * Holds ChangeDetail text items in an ArrayList and exposes them through IList, ICollection and
 * IEnumerable for data binding. Every list member forwards to the inner ArrayList, and ITypedList
 * is answered by the TypedList helper so that bound grids can find item properties. ChangeDetail
 * is a plain holder for one read-only piece of change text.
 */
using System;
using System.Collections;
using System.ComponentModel;

using OblaVo.CommonStructures;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Represents a simple collection of change details (strings) between Version-object.
	/// </summary>
	[Serializable()]
	public class ChangeDetailsList : ITypedList, ICollection, IEnumerable, IList
	{
/// <summary>
		/// Implements ITypedList
		/// </summary>
		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			// The list name and item properties are both worked out by the TypedList helper from
			// this list instance.
			return TypedList.GetListName(this, listAccessors);
		}

		/// <summary>
		/// Implements ITypedList
		/// </summary>
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return TypedList.GetItemProperties(this, listAccessors); 
		}

		/// <summary>
		/// Backing store for every member; it accepts any object, not only ChangeDetail.
		/// </summary>
		private ArrayList mList = new ArrayList();

		#region IList members

		/// <summary>
		/// The typed indexer uses "as", so reading an item that is not a ChangeDetail returns null
		/// instead of throwing.
		/// </summary>
		public ChangeDetail this[int index]
		{
			set { mList[index] = value; }
			get { return mList[index] as ChangeDetail; }
		}

		/// <summary>
		/// Explicit IList indexer used by binding code; it reads and writes raw objects with no
		/// type conversion.
		/// </summary>
		object IList.this[int index]
		{
			set { mList[index] = value; }
			get { return mList[index]; }
		}

		public void RemoveAt(int index)
		{
			mList.RemoveAt(index);
		}

		public void Insert(int index, object value)
		{
			mList.Insert(index, value);
		}

		public void Remove(object value)
		{
			mList.Remove(value);
		}

		public bool Contains(object value)
		{
			return mList.Contains(value);
		}

		public void Clear()
		{
			mList.Clear();
		}

		public int IndexOf(object value)
		{
			return mList.IndexOf(value);
		}

		/// <summary>
		/// Add takes any object, so code reading through the typed indexer gets null for items of
		/// other types.
		/// </summary>
		public int Add(object value)
		{
			return mList.Add(value);
		}

		public bool IsFixedSize
		{
			get { return mList.IsFixedSize; }
		}

		#endregion
		#region ICollection members
		public bool IsSynchronized
		{
			get { return mList.IsSynchronized; }
		}

		public int Count
		{
			get { return mList.Count; }
		}

		public void CopyTo(Array array, int index)
		{
			mList.CopyTo(array, index);
		}

		public object SyncRoot
		{
			get { return mList.SyncRoot; }
		}
		#endregion

		#region IEnumerable members

		public IEnumerator GetEnumerator()
		{
			return mList.GetEnumerator();
		}
		#endregion

		#region IList members

		/// <summary>
		/// The inner ArrayList is never wrapped as read-only, so this reports false and the list
		/// stays editable.
		/// </summary>
		public bool IsReadOnly
		{
			get { return mList.IsReadOnly; }
		}

		#endregion
	}


	/// <summary>
	/// Represents change detail (change-text) between Version-object.
	/// </summary>
	[Serializable()]
	public class ChangeDetail
	{
		/// <summary>
		/// Set only by the constructor; the text cannot change afterwards.
		/// </summary>
		private string mChangeText;

		public ChangeDetail(string changeText)
		{
			mChangeText = changeText;
		}

		public virtual string ChangeText
		{
			get { return mChangeText; }
		}
	}

}
