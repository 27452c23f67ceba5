/*
 * Defines a list of change descriptions and the item it holds. The list implements IList by
 * forwarding every call to a private ArrayList, and it answers ITypedList queries through the
 * TypedList helper, passing itself. Each IncidentChangeDetail holds one change text, which is set
 * in its constructor and exposed read-only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using OblaVo.CommonStructures;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	/// <summary>
	/// A list of IncidentChangeDetail objects;
	/// </summary>
	[Serializable()]
	public class IncidentChanageDetailList : System.Collections.IList, ITypedList
	{
		/// <summary>
		/// An <see cref="System.Collections.ArrayList"/> containing the child objects.
		/// </summary>
		private System.Collections.ArrayList mList = new System.Collections.ArrayList(); 

		#region ITypedList implementation
		/// <summary>
		/// Both ITypedList members pass this list and the accessors to TypedList, which works out
		/// the name and properties.
		/// </summary>
		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			return TypedList.GetListName(this, listAccessors);
		}

		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return TypedList.GetItemProperties(this, listAccessors);
		}
		#endregion //ITypedList implementation

		#region IList Members

		/// <summary>
		/// The typed getter returns null for any stored entry that is not an IncidentChangeDetail,
		/// because the untyped members accept any object.
		/// </summary>
		public IncidentChangeDetail this[int index]
		{
			get
			{
				return mList[index] as IncidentChangeDetail;
			}
			set
			{
				mList[index] = value;
			}
		}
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
				return mList.Count;
			}
		}
		public void CopyTo(Array array, int index)
		{
			mList.CopyTo(array, index);
		}
		public object SyncRoot
		{
			get
			{
				return mList.SyncRoot;
			}
		}
		public System.Collections.IEnumerator GetEnumerator()
		{
			return mList.GetEnumerator();
		}

		public bool IsReadOnly
		{
			get
			{
				return mList.IsReadOnly;
			}
		}

		/// <summary>
		/// Explicit untyped indexer, used when the list is handled as a plain IList.
		/// </summary>
		object System.Collections.IList.this[int index]
		{
			get
			{
				return mList[index];
			}
			set
			{
				mList[index] = value;
			}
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
		/// Accepts any object without a type check and returns its index from the ArrayList.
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
	}

	/// <summary>
	/// A read-only object representing changes.
	/// </summary>
	[Serializable()]
	public class IncidentChangeDetail
	{

		private string mChangeText;

		/// <summary>
		/// The text cannot be changed after construction.
		/// </summary>
		public IncidentChangeDetail(string changeText)
		{
			mChangeText = changeText;
		}

		public virtual string ChangeText
		{
			get { return mChangeText; }
		}

	}
}
