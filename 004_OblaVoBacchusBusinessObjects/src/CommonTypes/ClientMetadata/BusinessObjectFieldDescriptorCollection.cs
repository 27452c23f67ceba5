/*
 * Stores field descriptors in insertion order under string keys on top of
 * NameObjectCollectionBase, with access by key or by position. The base class allows repeated
 * keys: each Add appends an entry, and lookup by key returns the first entry with that key. Adding
 * or removing throws NotSupportedException once IsReadOnly is true.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata
{
    public class BusinessObjectFieldDescriptorCollection : NameObjectCollectionBase 
    {
        /// <summary>
        /// Reused buffer for the position indexer; because DictionaryEntry is a struct, each call
        /// hands back its own copy.
        /// </summary>
        private DictionaryEntry _de;
        public BusinessObjectFieldDescriptorCollection() : base()
        {}

        public BusinessObjectFieldDescriptorCollection(IDictionary dictionary, bool readOnly)
            : this()
        {
            foreach (DictionaryEntry entry in dictionary)
            {
                BaseAdd((string)entry.Key, entry.Value);
            }
            // Marked read-only only after the entries are in, because BaseAdd on a read-only
            // collection throws.
            IsReadOnly = readOnly;
        }

        public DictionaryEntry this[int index]
        {
            get
            {
                // With fields added as "A" then "B", index 1 gives Key "B" and B's descriptor; an
                // index out of range throws.
                _de.Key = BaseGetKey(index);
                _de.Value = BaseGet(index);
                return (_de);
            }
        }

        public BusinessObjectFieldDescriptor this[string key]
        {
            // Both a missing key and a stored value of another type give null.
            get { return this.BaseGet(key) as BusinessObjectFieldDescriptor; }
            set { this.BaseSet(key, value); }
        }

        public string[] AllKeys
        {
            get { return BaseGetAllKeys(); }
        }

        public Array AllValues
        {
            get { return BaseGetAllValues(); }
        }

        public string[] AllStringValues
        {
			get { return (string[]) BaseGetAllValues(Type.GetType("System.String")); }
        }

        public bool HasKeys
        {
            get { return BaseHasKeys(); }
        }

        public void Add(string key, BusinessObjectFieldDescriptor value)
        {
            BaseAdd(key, value);
        }

        public void Remove(string key)
        {
            BaseRemove(key);
        }
       
        public void Remove(int index)
        {
            BaseRemoveAt(index);
        }

        public void Clear()
        {
            BaseClear();
        }
        public void AddRange(BusinessObjectFieldDescriptor[] fieldDescriptors)
        {
            foreach (BusinessObjectFieldDescriptor field in fieldDescriptors)
            {
                // Each descriptor is keyed by its own Name, matching how the owning object
                // descriptor adds fields.
                this.Add(field.Name, field);
            }
        }
    }
}
