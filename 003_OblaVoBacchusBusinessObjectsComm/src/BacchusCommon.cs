/*
 * Defines a tree of named definitions, each holding an ordered list of field entries (name,
 * integer type, value) and an ordered list of child definitions, along with two array-backed lists
 * for those items and a helper that turns a whole tree into XML text and back. ObjectDefinition
 * keeps its items in its two lists, and its lookup methods scan those lists linearly. Each list
 * keeps a backing array at least as long as its count and grows it by doubling. Each list also
 * raises a version counter whenever its contents change, so that its enumerator refuses to
 * continue after a modification. The serializer relies on XmlSerializer reading and writing the
 * public read/write properties of these types.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CSLA;
using GotDotNet.ApplicationBlocks.Data;
using System.Data;
using System.Data.SqlTypes;
using System.Collections;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Serialization.Configuration;
using System.Windows.Forms;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	#region ObjectDefinition

	[Serializable]
	public class ObjectDefinition 
	{
		private TemplateFieldDefinitions mFieldDefinitions;
		private ObjectDefinitions mObjectDefinitions;	
		private string mItemName;

		/// <summary>
		/// Creates both lists up front so lookups and adds work on a fresh instance; XmlSerializer
		/// also needs this parameterless constructor to build instances while reading.
		/// </summary>
		public ObjectDefinition()
		{
			mFieldDefinitions = new TemplateFieldDefinitions();
			mObjectDefinitions = new ObjectDefinitions();
		}

		public ObjectDefinition(string name) : this()
		{
			mItemName = name;
		}

		public string ItemName
		{
			get { return mItemName; }
			set { mItemName = value; }
		}

		public TemplateFieldDefinitions TemplateFieldDefinitions
		{
			get { return mFieldDefinitions; }
			set { mFieldDefinitions = value; }
		}

		public ObjectDefinitions ObjectDefinitions
		{
			get { return mObjectDefinitions; }
			set { mObjectDefinitions = value; }
		}

		/// <summary>
		/// Scans only the direct children, not deeper levels, and returns the first whose name
		/// equals name exactly (case-sensitive string Equals); with duplicate names the later ones
		/// are never returned, and null means no match.
		/// </summary>
		public ObjectDefinition ItemByName(string name)
		{
			foreach (ObjectDefinition item in this.mObjectDefinitions)
			{
				if (item.mItemName.Equals(name))
					return item;
			}
			return null;
		}

		/// <summary>
		/// Same first-match linear scan over the field entries by FieldName; returns null when none
		/// matches.
		/// </summary>
		public TemplateFieldDefinition FieldByName(string name)
		{
			foreach (TemplateFieldDefinition item in this.mFieldDefinitions)
			{
				if (item.FieldName.Equals(name))
					return item;
			}
			return null;
		}

		/// <summary>
		/// Appends to the child list and returns the index it landed at, which is the previous
		/// child count, e.g. 0 for the first child.
		/// </summary>
		public int AddTemplateItem(ObjectDefinition item)
		{
			return mObjectDefinitions.Add(item);
		}

		/// <summary>
		/// Appends a field entry and returns its index, as AddTemplateItem does for children.
		/// </summary>
		public int AddFieldItem(TemplateFieldDefinition item)
		{
			return mFieldDefinitions.Add(item);
		}
	}


	[Serializable]
	public class TemplateFieldDefinition 
	{
		private string mFieldName;
		private int mType;
		/// <summary>
		/// Holds any object; its kind is not checked against Type anywhere in this class.
		/// </summary>
		private object mValue;
		
		/// <summary>
		/// Parameterless constructor lets XmlSerializer create entries when reading a template.
		/// </summary>
		public TemplateFieldDefinition()
		{
		}

		public TemplateFieldDefinition(string fieldName, int type, object value)
		{
			mFieldName = fieldName;
			mType = type;
			mValue = value;				
		}

		public string FieldName
		{
			get { return mFieldName; }
			set { mFieldName = value; }
		}

		public int Type
		{
			get { return mType; }
			set 
            {
				if (mType != value)
				{
					mType = value;
				}
            }
		}

		public object Value
		{
			get { return mValue; }
			set 
            {
				// For object values != compares references, so an equal but separately boxed value
				// is still assigned; either way the stored value ends up equal to value.
				if (mValue != value)
				{
					mValue = value;
				}
            }
		}
	}


	/// <summary>
	/// Typed list of field entries: m_array holds the items in slots 0 to m_count-1, slots after
	/// that are spare capacity, and m_version changes whenever the contents change.
	/// </summary>
	[Serializable]
	public class TemplateFieldDefinitions : ICollection, ICloneable, IList 
	{
		public virtual int Count { get { return m_count; } }
		public virtual void CopyTo(TemplateFieldDefinition[] array) { this.CopyTo(array, 0); }
		public virtual void CopyTo(TemplateFieldDefinition[] array, int start) {
			// GetUpperBound(0)+1 is the array length, so this rejects arrays with fewer than
			// m_count slots after start; e.g. 3 items, length 4, start 2 leaves 2 slots and
			// throws.
			if (m_count > array.GetUpperBound(0) + 1 - start)
				throw new System.ArgumentException("Destination array was not long enough.");			
			Array.Copy(m_array, 0, array, start, m_count);
		}
		public virtual bool IsSynchronized { get { return m_array.IsSynchronized; } }
		public virtual object SyncRoot { get { return m_array.SyncRoot; } }
		/// <summary>
		/// The cast throws InvalidCastException when the array is not a TemplateFieldDefinition[].
		/// </summary>
		void ICollection.CopyTo(Array array, int start) { this.CopyTo((TemplateFieldDefinition[])array, start); }
	 
		public virtual TemplateFieldDefinition this[int index] {
			get {
				ValidateIndex(index); // throws
				return (TemplateFieldDefinition)m_array[index];
			}
			set { 
				ValidateIndex(index); // throws
				// Replacing an item counts as a change, so an enumeration in progress throws on
				// its next MoveNext.
				++m_version;
				m_array[index] = value; }
		}
	 
		public virtual int Add(TemplateFieldDefinition item) { 
			// Grows only when full; e.g. with 3 items in a length-3 array EnsureCapacity(4)
			// doubles the array to 6. The post-increment below returns the index the item was
			// written to.
			if (m_count == m_array.Length) EnsureCapacity(m_count + 1);
			m_array[m_count] = item; 
			m_version++;
			return m_count++;
		}		object IList.this[int i] {
			get { return (object)this[i]; }
			set { this[i] = (TemplateFieldDefinition)value; }
		}
		int IList.Add(object x) { return this.Add((TemplateFieldDefinition)x); }	
	 
		public virtual void Clear() { 
			++m_version;
			// Replaces the old array instead of nulling its slots, so capacity goes back to 3 and
			// the old items are no longer referenced.
			m_array = new TemplateFieldDefinition[DEFAULT_CAPACITY]; 
			m_count = 0; 
		}
	
		public virtual object Clone() {
			// The copy's array is sized to the count exactly; for an empty list that is a
			// zero-length array, which EnsureCapacity replaces with DEFAULT_CAPACITY on the first
			// Add. Items are shared by reference, not cloned.
			TemplateFieldDefinitions newColl = new TemplateFieldDefinitions(m_count);
			Array.Copy(m_array, 0, newColl.m_array, 0, m_count);
			newColl.m_count = m_count;
			newColl.m_version = m_version;
			return newColl; 
		}
	 
		public virtual bool Contains(TemplateFieldDefinition item)  {
			// Uses each stored item's Equals; TemplateFieldDefinition does not override it, so
			// this matches the same instance only.
			for (int i=0; i != m_count; ++i)
				if (m_array[i].Equals(item)) 
					return true;
			return false;
		}
		bool IList.Contains(object x) { return this.Contains((TemplateFieldDefinition)x); }
	 
		public virtual int IndexOf(TemplateFieldDefinition item) { 
			for (int i=0; i != m_count; ++i)
				if (m_array[i].Equals(item)) 
					return i;
			return -1;
		}
		int IList.IndexOf(object x) { return this.IndexOf((TemplateFieldDefinition)x); }
	
		public virtual void Insert(int index, TemplateFieldDefinition item) { 
			// Passing true allows index == m_count, which appends at the end.
			ValidateIndex(index, true); // throws
			if (m_count == m_array.Length) EnsureCapacity(m_count + 1);
			if (index < m_count) { 
				// Shifts the tail up one slot to open index; e.g. 3 items, insert at 1: items 1..2
				// move to 2..3, then the new item goes to 1 and the count becomes 4.
				Array.Copy(m_array, index, m_array, index + 1, m_count - index); 
			}
			m_array[index] = item;
			m_count++;
			m_version++;
		}
		void IList.Insert(int pos, object x) { this.Insert(pos, (TemplateFieldDefinition)x); }
	 
		public virtual void Remove(TemplateFieldDefinition item) { 
			// Removes only the first position IndexOf finds; throws when the item is absent.
			int i = this.IndexOf(item); 
			if (i < 0) throw new System.ArgumentException("Cannot remove the specified item because it was not found " + 
				                                          "in the specified Collection.");
			++m_version;
			this.RemoveAt(i); 
		}	 
		void IList.Remove(object x) { this.Remove((TemplateFieldDefinition)x); }
	 
		public virtual void RemoveAt(int index) { 
			ValidateIndex(index); // throws
			// Decrementing first makes m_count the index of the slot vacated at the end, which the
			// shift and the clear below rely on; e.g. 4 items, remove 1: items 2..3 move to 1..2
			// and slot 3 is cleared.
			m_count--;
			if (index < m_count) {
				Array.Copy(m_array, index+1, m_array, index, m_count - index);
			}
			// We can't set the deleted entry equal to null, because it might be a value type.
			// Instead, we'll create an empty single-element array of the right type and copy it 
			// over the entry we want to erase.
			TemplateFieldDefinition[] temp = new TemplateFieldDefinition[1];
			Array.Copy(temp, 0, m_array, m_count, 1);				
			m_version++;
		}
		void IList.RemoveAt(int pos) { this.RemoveAt(pos); }
	 
		public virtual bool IsFixedSize { get { return false; } }
		public virtual bool IsReadOnly { get { return false; } }
	 
		#region IEnumerable
		/// <summary>
		/// Non-generic callers such as foreach over the IList get the same version-checked
		/// enumerator; the cast works because Enumerator implements IEnumerator.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return (IEnumerator)this.GetEnumerator();
		}
		public interface IFieldDefinitionsEnumerator
		{
			bool MoveNext();
			TemplateFieldDefinition Current{get;}
			void Reset();
		}
		public virtual IFieldDefinitionsEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}
		#endregion

		#region Implementation (helper methods & data)
		
		/// <summary>
		/// Captures the list's version when created; m_index starts at -1 so the first MoveNext
		/// moves to item 0.
		/// </summary>
		private class Enumerator : System.Collections.IEnumerator, IFieldDefinitionsEnumerator
		{
			private TemplateFieldDefinitions m_collection;
			private int m_index;
			private int m_version;
			
			internal Enumerator(TemplateFieldDefinitions tc) { 
				m_collection = tc; 
				m_index = -1; 
				m_version = tc.m_version;
			}
			/// <summary>
			/// Goes through the list's indexer, so reading Current before the first MoveNext or
			/// after the end throws ArgumentOutOfRangeException.
			/// </summary>
			public TemplateFieldDefinition Current { get { return m_collection[m_index]; } }
			Object System.Collections.IEnumerator.Current { get { return this.Current; } }
			public bool MoveNext() {
				if (m_version != m_collection.m_version)
					throw new System.InvalidOperationException("Collection was modified; enumeration operation may not " +
						"execute.");
				++m_index; 
				return (m_index < m_collection.Count) ? true : false; 
			}
			/// <summary>
			/// Rewinds the position but keeps the captured version, so a list changed since
			/// creation still makes MoveNext throw.
			/// </summary>
			public void Reset() { m_index = -1; }
		}

		private void ValidateIndex(int i) { this.ValidateIndex(i, false); }
		private void ValidateIndex(int i, bool allowEqualEnd) {
			// Plain indexing allows 0 to m_count-1; with allowEqualEnd the upper bound is m_count.
			// An empty list rejects every plain index.
			int max = (allowEqualEnd) ? (m_count) : (m_count-1);
			if (i < 0 || i > max)
				throw new System.ArgumentOutOfRangeException("Index was out of range.  Must be " +
					"non-negative and less than the size of the collection.", (Object)i, 
					"Specified argument was out of the range of valid values.");
		}
		private void EnsureCapacity(int min) {
			// Doubles the current length, starting from DEFAULT_CAPACITY when the array is empty,
			// and takes min instead when doubling falls short; e.g. length 3 with min 7 gives 7,
			// min 4 gives 6.
			int newCapacity = ((m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2);
			if (newCapacity < min) newCapacity = min;
			this.Capacity = newCapacity;
		}
	 
		#endregion
	 
		#region construction and data

		public TemplateFieldDefinitions() { m_array = new TemplateFieldDefinition[DEFAULT_CAPACITY]; }
		public TemplateFieldDefinitions(int capacity) { m_array = new TemplateFieldDefinition[capacity]; }
		/// <summary>
		/// Sizes the array to the source count and copies the source's items by reference.
		/// </summary>
		public TemplateFieldDefinitions(TemplateFieldDefinitions c) { m_array = new TemplateFieldDefinition[c.Count]; AddRange(c); }
		public TemplateFieldDefinitions(TemplateFieldDefinition[] a) { m_array = new TemplateFieldDefinition[a.Length]; AddRange(a); }
		
		public virtual int Capacity { 
			get { return m_array.Length; }
			set {
				// Capacity never drops below the count; any request that ends at 0, which only
				// happens when the list is empty, gets DEFAULT_CAPACITY instead of a zero-length
				// array.
				if (value < m_count) value = m_count;
				if (value != m_array.Length) {
					if (value > 0) {
						TemplateFieldDefinition[] temp = new TemplateFieldDefinition[value];
						Array.Copy(m_array, temp, m_count);
						m_array = temp; 
					}
					else {
						m_array = new TemplateFieldDefinition[DEFAULT_CAPACITY];
					}	 
				}
			}
		}
	
		public virtual int AddRange(TemplateFieldDefinitions x) { 
			// Grows when the combined count reaches or passes the array length; e.g. 2 items in
			// length 3 plus 5 more calls EnsureCapacity(7), which gives 7 because doubling to 6 is
			// too small.
			if (m_count + x.Count >= m_array.Length) EnsureCapacity(m_count + x.Count);
			Array.Copy(x.m_array, 0, m_array, m_count, x.Count);
			m_count += x.Count;
			m_version++;
			return m_count;
		}

		public virtual int AddRange(TemplateFieldDefinition[] x) { 
			if (m_count + x.Length >= m_array.Length) EnsureCapacity(m_count + x.Length);
			Array.Copy(x, 0, m_array, m_count, x.Length);
			m_count += x.Length; 
			m_version++;
			return m_count; 
		}
	 
		/// <summary>
		/// Shrinks spare capacity to the count; an empty list keeps 3 slots because of the Capacity
		/// setter.
		/// </summary>
		public virtual void TrimToSize() { this.Capacity = m_count; }
	 	 
		private const int DEFAULT_CAPACITY = 3;
		private TemplateFieldDefinition[] m_array;
		private int m_count = 0;
		/// <summary>
		/// Not serialized, so a deserialized list starts counting versions again from 0.
		/// </summary>
		[NonSerialized] private int m_version = 0;

		#endregion
	} // TemplateFieldDefinitions

	
	/// <summary>
	/// Same array-backed list as TemplateFieldDefinitions, holding child definitions, with
	/// identical growth, index and version rules.
	/// </summary>
	[Serializable]
	public class ObjectDefinitions : ICollection, ICloneable, IList  
	{
		public virtual int Count { get { return m_count; } }
		public virtual void CopyTo(ObjectDefinition[] array) { this.CopyTo(array, 0); }
		public virtual void CopyTo(ObjectDefinition[] array, int start) {
			if (m_count > array.GetUpperBound(0) + 1 - start)
				throw new System.ArgumentException("Destination array was not long enough.");			
			Array.Copy(m_array, 0, array, start, m_count);
		}
		public virtual bool IsSynchronized { get { return m_array.IsSynchronized; } }
		public virtual object SyncRoot { get { return m_array.SyncRoot; } }
		void ICollection.CopyTo(Array array, int start) { this.CopyTo((ObjectDefinition[])array, start); }
	 
		public virtual ObjectDefinition this[int index] {
			get {
				ValidateIndex(index); // throws
				return (ObjectDefinition)m_array[index];
			}
			set { 
				ValidateIndex(index); // throws
				++m_version;
				m_array[index] = value; }
		}
	 
		public virtual int Add(ObjectDefinition item) { 
			if (m_count == m_array.Length) EnsureCapacity(m_count + 1);
			m_array[m_count] = item; 
			m_version++;
			return m_count++;
		}
		object IList.this[int i] {
			get { return (object)this[i]; }
			set { this[i] = (ObjectDefinition)value; }
		}
		int IList.Add(object x) { return this.Add((ObjectDefinition)x); }	
	 
		public virtual void Clear() { 
			++m_version;
			m_array = new ObjectDefinition[DEFAULT_CAPACITY]; 
			m_count = 0; 
		}
	
		public virtual object Clone() {
			ObjectDefinitions newColl = new ObjectDefinitions(m_count);
			Array.Copy(m_array, 0, newColl.m_array, 0, m_count);
			newColl.m_count = m_count;
			newColl.m_version = m_version;
			return newColl; 
		}
	 
		/// <summary>
		/// Matches by reference, since ObjectDefinition does not override Equals.
		/// </summary>
		public virtual bool Contains(ObjectDefinition item)  {
			for (int i=0; i != m_count; ++i)
				if (m_array[i].Equals(item)) 
					return true;
			return false;
		}
		bool IList.Contains(object x) { return this.Contains((ObjectDefinition)x); }
	 
		public virtual int IndexOf(ObjectDefinition item) { 
			for (int i=0; i != m_count; ++i)
				if (m_array[i].Equals(item)) 
					return i;
			return -1;
		}
		int IList.IndexOf(object x) { return this.IndexOf((ObjectDefinition)x); }
	
		public virtual void Insert(int index, ObjectDefinition item) { 
			ValidateIndex(index, true); // throws
			if (m_count == m_array.Length) EnsureCapacity(m_count + 1);
			if (index < m_count) { 
				Array.Copy(m_array, index, m_array, index + 1, m_count - index); 
			}
			m_array[index] = item;
			m_count++;
			m_version++;
		}
		void IList.Insert(int pos, object x) { this.Insert(pos, (ObjectDefinition)x); }
	 
		public virtual void Remove(ObjectDefinition item) { 
			int i = this.IndexOf(item); 
			if (i < 0) throw new System.ArgumentException("Cannot remove the specified item because it was not found " + 
				                                          "in the specified Collection.");
			++m_version;
			this.RemoveAt(i); 
		}	 
		void IList.Remove(object x) { this.Remove((ObjectDefinition)x); }
	 
		public virtual void RemoveAt(int index) { 
			ValidateIndex(index); // throws
			m_count--;
			if (index < m_count) {
				Array.Copy(m_array, index+1, m_array, index, m_count - index);
			}
			// We can't set the deleted entry equal to null, because it might be a value type.
			// Instead, we'll create an empty single-element array of the right type and copy it 
			// over the entry we want to erase.
			ObjectDefinition[] temp = new ObjectDefinition[1];
			Array.Copy(temp, 0, m_array, m_count, 1);				
			m_version++;
		}
		void IList.RemoveAt(int pos) { this.RemoveAt(pos); }
	 
		public virtual bool IsFixedSize { get { return false; } }
		public virtual bool IsReadOnly { get { return false; } }
	 
		#region IEnumerable
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return (IEnumerator)this.GetEnumerator();
		}
		public interface IObjectDefinitionsEnumerator
		{
			bool MoveNext();
			ObjectDefinition Current{get;}
			void Reset();
		}
		public virtual IObjectDefinitionsEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}
		#endregion

		#region Implementation (helper methods & data)
		
		/// <summary>
		/// Enumerator for child definitions; MoveNext fails once the list's version differs from
		/// the one captured at creation.
		/// </summary>
		private class Enumerator : System.Collections.IEnumerator, IObjectDefinitionsEnumerator
		{
			private ObjectDefinitions m_collection;
			private int m_index;
			private int m_version;
			
			internal Enumerator(ObjectDefinitions tc) { 
				m_collection = tc; 
				m_index = -1; 
				m_version = tc.m_version;
			}
			public ObjectDefinition Current { get { return m_collection[m_index]; } }
			Object System.Collections.IEnumerator.Current { get { return this.Current; } }
			public bool MoveNext() {
				if (m_version != m_collection.m_version)
					throw new System.InvalidOperationException("Collection was modified; enumeration operation may not " +
						"execute.");
				++m_index; 
				return (m_index < m_collection.Count) ? true : false; 
			}
			public void Reset() { m_index = -1; }
		}

		private void ValidateIndex(int i) { this.ValidateIndex(i, false); }
		private void ValidateIndex(int i, bool allowEqualEnd) {
			int max = (allowEqualEnd) ? (m_count) : (m_count-1);
			if (i < 0 || i > max)
				throw new System.ArgumentOutOfRangeException("Index was out of range.  Must be " +
					"non-negative and less than the size of the collection.", (Object)i, 
					"Specified argument was out of the range of valid values.");
		}
		private void EnsureCapacity(int min) {
			int newCapacity = ((m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2);
			if (newCapacity < min) newCapacity = min;
			this.Capacity = newCapacity;
		}
	 
		#endregion
	 
		#region construction and data

		public ObjectDefinitions() { m_array = new ObjectDefinition[DEFAULT_CAPACITY]; }
		public ObjectDefinitions(int capacity) { m_array = new ObjectDefinition[capacity]; }
		public ObjectDefinitions(ObjectDefinitions c) { m_array = new ObjectDefinition[c.Count]; AddRange(c); }
		public ObjectDefinitions(ObjectDefinition[] a) { m_array = new ObjectDefinition[a.Length]; AddRange(a); }
		
		public virtual int Capacity { 
			get { return m_array.Length; }
			set {
				if (value < m_count) value = m_count;
				if (value != m_array.Length) {
					if (value > 0) {
						ObjectDefinition[] temp = new ObjectDefinition[value];
						Array.Copy(m_array, temp, m_count);
						m_array = temp; 
					}
					else {
						m_array = new ObjectDefinition[DEFAULT_CAPACITY];
					}	 
				}
			}
		}

		public virtual int AddRange(ObjectDefinitions x) { 
			if (m_count + x.Count >= m_array.Length) EnsureCapacity(m_count + x.Count);
			Array.Copy(x.m_array, 0, m_array, m_count, x.Count);
			m_count += x.Count;
			m_version++;
			return m_count;
		}
		public virtual int AddRange(ObjectDefinition[] x) { 
			if (m_count + x.Length >= m_array.Length) EnsureCapacity(m_count + x.Length);
			Array.Copy(x, 0, m_array, m_count, x.Length);
			m_count += x.Length; 
			m_version++;
			return m_count; 
		}
	 
		public virtual void TrimToSize() { this.Capacity = m_count; }
	 	 
		private const int DEFAULT_CAPACITY = 3;
		private ObjectDefinition[] m_array;
		private int m_count = 0;
		[NonSerialized] private int m_version = 0;

		#endregion
	} // ObjectDefinitions
	
	
	#endregion


	#region Template Serializer
	/// <summary>
	/// Converts an ObjectDefinition tree to XML text and back through XmlSerializer, with
	/// TemplateFieldDefinition given as an extra known type.
	/// </summary>
	public class TemplateSerializer
	{
		#region Serialize
		public static string SerializeTemplate(ObjectDefinition objectDef)
		{
			string xml;
			using (MemoryStream stream = new MemoryStream())
			{
				// A new serializer is built on each call; both methods list the same extra types
				// so the XML reads back into the same shape.
				XmlSerializer serializer = new XmlSerializer(typeof(ObjectDefinition), new System.Type[] {typeof(TemplateFieldDefinition)});
				serializer.Serialize(stream, objectDef);

				byte[] serializedArray;
				serializedArray = stream.ToArray();

				// The stream bytes are decoded as UTF-8, matching the encoding DeserializeTemplate
				// uses to turn the string back into bytes.
				xml = Encoding.UTF8.GetString(serializedArray);
			}

			return xml;
		}
		#endregion

		#region Deserialize
		public static ObjectDefinition DeserializeTemplate(string xmlTemplate)
		{
			ObjectDefinition objectDef;
			byte[] serializedArray = Encoding.UTF8.GetBytes(xmlTemplate);
		
			XmlSerializer serializer = new XmlSerializer(typeof(ObjectDefinition), new System.Type[] { typeof(TemplateFieldDefinition) });

			using (MemoryStream stream = new MemoryStream(serializedArray))
			{
				// XmlSerializer throws InvalidOperationException here when the text is not a valid
				// serialized ObjectDefinition.
				objectDef = (ObjectDefinition) serializer.Deserialize(stream);
			}

			return objectDef;
		}
		#endregion

		public override string ToString()
		{
			return "Incident Template";
		}

	}
	#endregion
}
