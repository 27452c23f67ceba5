/*
 * Holds a page's wizard field definitions as a typed list with add, remove, insert, lookup and
 * range helpers. Temporary IDs come from Counter, which increments before returning, so new and
 * copied fields are numbered 1, 2, 3 and so on. Binary serialization writes a count plus one entry
 * per field. The matching constructor reads the entries back in order, gives them IDs 0 to count-1
 * and moves the counter to count. The internal collection Add makes per-field copies, which
 * WizardPageDefinition uses when copying a whole page.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary; 

using Csla;
using Csla.Validation;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class WizardFieldDefinitionCollection : BacchusBusinessCollectionBase, ISerializable
    {
        /// <summary>
        /// Last temporary ID handed out; only Counter and the deserialization constructor change
        /// it.
        /// </summary>
        int mCounter = 0;

        /// <summary>
        /// Each read has a side effect: it increments first and returns the new value, so with
        /// mCounter at 0 the first read gives 1 and the second gives 2. Read it once per ID.
        /// </summary>
        public int Counter
        {
            get { return ++mCounter; }
        }

        public WizardFieldDefinitionCollection() 
        {
            AllowSort = true;
            AllowEdit = true;
        }

        public WizardFieldDefinitionCollection(SerializationInfo info, StreamingContext context) 
            : this()
        {
            // The keys FieldCount and Field0, Field1, ... must match those written by
            // GetObjectData.
            int count = info.GetInt32("FieldCount");
 
            for (int i=0; i<count; i++)
            {
                WizardFieldDefinition fieldDefinition = (WizardFieldDefinition)info.GetValue(String.Format("Field{0}", i), typeof(WizardFieldDefinition));
                fieldDefinition.SetTempID(i);
                Add(fieldDefinition);
            }
            // Restored fields get IDs equal to their position, and moving mCounter to Count keeps
            // later IDs from repeating them. For example, three restored fields get 0, 1 and 2,
            // mCounter becomes 3, and the next Counter read gives 4.
            mCounter = this.Count;
        }

        public int Add(WizardFieldDefinition value)
        {
            return List.Add(value);
        }

        public void Remove(WizardFieldDefinition value)
        {
            List.Remove(value);
        }
        
        public void Insert(int index, WizardFieldDefinition value)
        {
            List.Insert(index, value);
        }

        public bool Contains(WizardFieldDefinition value)
        {
            return (List.Contains(value));
        }

        public int IndexOf(WizardFieldDefinition value)
        {
            return List.IndexOf(value);
        }

        // Typed indexer.

        public WizardFieldDefinition this[int index]
        {
            get
            {
                return List[index] as WizardFieldDefinition;
            }
        }

        /// <summary>
        /// Adds the same instances, not copies, and assigns no new temporary IDs; the internal Add
        /// overload below is the copying variant.
        /// </summary>
        public virtual void AddRange(WizardFieldDefinitionCollection coll)
        {
            foreach (WizardFieldDefinition definition in coll)
            {
                Add(definition);
            }
        }

        public virtual void AddRange(WizardFieldDefinition[] coll)
        {
            foreach (WizardFieldDefinition fieldDefinition in coll) 
            {
                Add(fieldDefinition);
            }
        }

        /// <summary>
        /// Copies each field through the WizardFieldDefinition copy constructor and stamps each
        /// copy with a fresh Counter ID, so no item is shared with the source collection.
        /// </summary>
        internal void Add(WizardFieldDefinitionCollection coll)
        {
            foreach (WizardFieldDefinition fieldDefinition in coll)
            {

                WizardFieldDefinition newWizardDefinition = new WizardFieldDefinition(fieldDefinition);
                newWizardDefinition.SetTempID(this.Counter);
                Add(newWizardDefinition);
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FieldCount", Count);
            for (int i = 0; i < Count; i++)
            {
                info.AddValue(String.Format("Field{0}", i), this[i]);
            }
        }

        public WizardFieldDefinition AddNewWizardFieldDefinition()
        {
            WizardFieldDefinition wField = WizardFieldDefinition.NewWizardFieldDefinition();
            wField.SetTempID(this.Counter);
            Add(wField);
            return wField;
        }

        public bool ContainsFieldInGroup(string groupName)
        {
            bool contains = false;
            // Keeps scanning after a match; the result is true if any field's GroupName equals
            // groupName under ordinary string equality.
            foreach (WizardFieldDefinition fieldDefinition in List)
            {
                if (fieldDefinition.GroupName.Equals(groupName))
                {
                    contains = true;
                }
            }
            return contains;
        }
    }
}
