/*
 * Holds MessageSettingCondition items in an ArrayList and exposes them as an IList. Typed public
 * members sit beside explicit object-based ones that cast and forward to them, so passing a value
 * of another type throws InvalidCastException. Fetch appends one condition per reader row.
 */
using System;
using System.Collections;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.Messaging.ServerInterface;

namespace OblaVo.Bacchus.Messaging.Common
{
	[Serializable]
	public class MessageSettingConditionsCollection : IList
	{
		/// <summary>
		/// Every member forwards to this list, so capacity, duplicates and equality follow
		/// ArrayList.
		/// </summary>
		private ArrayList mList = new System.Collections.ArrayList();
		
		#region IList Members

		public MessageSettingConditionsCollection()
		{
			
		}

		/// <summary>
		/// Reads until the reader is exhausted. Each row must carry the ID, Name, Priority and
		/// Condition columns.
		/// </summary>
		private void Populate(SafeDataReader	reader)
		{
			while(reader.Read())
			{
				MessageSettingCondition condition = new MessageSettingCondition();
				condition.Fetch(reader);
				this.Add(condition);
			}
		}

		/// <summary>
		/// Existing items are kept, and new rows are appended after them.
		/// </summary>
		public void Fetch(SafeDataReader	reader)
		{
			if(reader == null) throw new ArgumentNullException("reader");
			
			this.Populate(reader);
		}
		
		#endregion		
		#region ICollection Members

		public bool IsSynchronized
		{
			get	{ return this.mList.IsSynchronized; }
		}
		
		public int Count
		{
			get	{ return this.mList.Count; }
		}
		
		/// <summary>
		/// The target must be a MessageSettingCondition[] array, otherwise the cast throws.
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			this.CopyTo((MessageSettingCondition[])array, index);
		}
		
		public void CopyTo(MessageSettingCondition[] array, int index)
		{
			this.mList.CopyTo(array, index);
		}
		
		public object SyncRoot
		{
			get	{ return this.mList.SyncRoot; }
		}

		#endregion		
		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return this.mList.GetEnumerator();
		}

		#endregion

		#region Collection accessor member
		
		#region IList Members

		public bool IsReadOnly
		{
			get	{ return this.mList.IsReadOnly; }
		}
		
		public MessageSettingCondition this[int index]
		{
			get	{ return (MessageSettingCondition)this.mList[index];}
			set	{ this.mList[index] = value;}
		}

		object IList.this[int index]
		{
			get{return this[index];}
			set{this[index] = (MessageSettingCondition)value;}
		}
		
		public void RemoveAt(int index)
		{
			this.mList.RemoveAt(index);
		}
		
		void IList.Insert(int index, object value)
		{
			this.Insert(index, (MessageSettingCondition)value);
		}
		
		public void Insert(int index, MessageSettingCondition condition)
		{
			this.mList.Insert(index, condition);
		}
		
		void IList.Remove(object value)
		{
			this.Remove((MessageSettingCondition)value);
		}
		
		/// <summary>
		/// MessageSettingCondition shows no Equals override, so Remove, Contains and IndexOf match
		/// by reference, and a clone is not found.
		/// </summary>
		public void Remove(MessageSettingCondition condition)
		{
			this.mList.Remove(condition);
		}
		
		bool IList.Contains(object value)
		{
			return this.Contains((MessageSettingCondition)value);
		}
		
		public bool Contains(MessageSettingCondition condition)
		{
			return this.mList.Contains(condition);
		}
		
		public void Clear()
		{
			this.mList.Clear();
		}
		
		int IList.IndexOf(object value)
		{
			return this.IndexOf((MessageSettingCondition)value);
		}
		
		public int IndexOf(MessageSettingCondition condition)
		{
			return this.mList.IndexOf(condition);
		}
		
		int IList.Add(object value)
		{
			return this.Add((MessageSettingCondition)value);
		}
		
		/// <summary>
		/// Returns the new index, and duplicates are allowed.
		/// </summary>
		public int Add(MessageSettingCondition condition)
		{
			return this.mList.Add(condition);
		}

		public bool IsFixedSize
		{
			get	{ return this.mList.IsFixedSize; }
		}

		#endregion
		
		#endregion
	}
}
