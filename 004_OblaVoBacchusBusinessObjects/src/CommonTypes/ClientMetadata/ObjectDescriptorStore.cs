/*
 * Process-wide registry of business object descriptors keyed by object name, reached through the
 * static Instance because the constructor is private. Descriptors come in through either Add
 * overload. If ManagedListDefinitions is set and has a definition for the name, that definition
 * first overrides the descriptor's UseSearchControl. Add by name stores the given object and fails
 * on a repeated name, while Add by descriptor gets or creates a stored descriptor and copies
 * values onto it. Lookups give null rather than throwing when a name or field is absent.
 */
using System;
using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata
{
	public class ObjectDescriptorStore : IEnumerable
	{
		public static readonly ObjectDescriptorStore Instance = new ObjectDescriptorStore();

		private Hashtable mRootDescriptors;
        /// <summary>
        /// Must be set before descriptors are added for its UseSearchControl values to apply;
        /// descriptors added earlier are not revisited.
        /// </summary>
        private IListTypeDefinitionsList mManagedListTypeDefinitions;
        
        ObjectDescriptorStore()
		{
			mRootDescriptors = new Hashtable();
		}

        public bool TryGetObjectDescriptor(string objectName, out BusinessObjectDescriptor businessObjectDescriptor)
        {
            // ContainsKey throws ArgumentNullException for a null name; the result is false both
            // for an absent name and for an entry that is not a descriptor.
            businessObjectDescriptor = mRootDescriptors.ContainsKey(objectName) ? GetObjectDescriptor(objectName) : null;

            return (businessObjectDescriptor != null);
        }

        public BusinessObjectDescriptor GetObjectDescriptor(string objectName)
        {
            // Hashtable returns null for a missing key, and the as-cast also gives null for a
            // non-descriptor value.
            BusinessObjectDescriptor businessObjectDescriptor =
                mRootDescriptors[objectName] as BusinessObjectDescriptor;

            return businessObjectDescriptor;
        }

		public void Add(string objectName, BusinessObjectDescriptor objectDescriptor)
		{
            if (mManagedListTypeDefinitions != null)
            {
                IListTypeDefinition lMLTDef = mManagedListTypeDefinitions.GetDefinition(objectName);
                if (lMLTDef != null)
                {
                    objectDescriptor.UseSearchControl = lMLTDef.UseSearchControl;
                }
            }
			// Hashtable.Add throws ArgumentException if the name is already registered, so this
			// overload never replaces a descriptor.
			mRootDescriptors.Add(objectName, objectDescriptor);
		}

        public BusinessObjectDescriptor Add(BusinessObjectDescriptor objectDescriptor)
        {
            if (mManagedListTypeDefinitions != null)
            {
                IListTypeDefinition lMLTDef = mManagedListTypeDefinitions.GetDefinition(objectDescriptor.Name);
                if (lMLTDef != null)
                {
                    objectDescriptor.UseSearchControl = lMLTDef.UseSearchControl;
                }
            }

            // The stored descriptor is returned, not the argument, so callers should keep the
            // returned object; repeated Add with one name merges into a single stored descriptor,
            // appending fields and filter columns each time.
            BusinessObjectDescriptor result = ForceObjectPath(objectDescriptor.Name);

            result.ApplyValues(objectDescriptor);

            return result;
        }

		private BusinessObjectDescriptor ForceObjectPath(string objectPath)
		{
			if (objectPath == null)
			{
                throw new ArgumentNullException("objectPath");
			}

			// An empty path is rejected before splitting, since Split would give one empty
			// segment.
			if (objectPath.Length == 0)
			{
                throw new ArgumentException("Argument_PathEmpty");  
			}

			BusinessObjectDescriptor lastElement = null;

			// Each dot-separated segment is looked up, and created if absent, in the root table,
			// and the last segment's descriptor is returned; "A.B" makes sure root entries "A" and
			// "B" exist and returns "B".
			string[] parts = objectPath.Split('.');
			Hashtable currentDescriptors = mRootDescriptors;
			foreach (string pathPart in parts)
			{
                lastElement = FindObjectDescriptor(pathPart, currentDescriptors);
			}
			return lastElement;
		}

		private BusinessObjectDescriptor FindObjectDescriptor(string objectPath, Hashtable descriptors)
		{
			BusinessObjectDescriptor descriptor = descriptors[objectPath] as BusinessObjectDescriptor;

			if (descriptor == null)
			{
				// A new placeholder starts non-browseable with no fields until values are applied
				// to it.
				descriptor = new BusinessObjectDescriptor(objectPath, false);
				descriptors.Add(objectPath, descriptor);
			}
            return descriptor;
		}

		public BusinessObjectFieldDescriptor GetFieldDescriptor(string objectName, string fieldName)
		{
			BusinessObjectFieldDescriptor objectField = null;
			
			BusinessObjectDescriptor aBusinessObjectDescriptor =
				GetObjectDescriptor(objectName);

			if (aBusinessObjectDescriptor != null)
			{
				// Null if the object or the field is not found; with repeated field names the
				// first entry is returned.
				objectField = aBusinessObjectDescriptor.Fields[fieldName];
			}
			return objectField;
		}

        public string GetIDFieldNameByDisplayFieldName(string objectName, string displayFieldName)
        {
            BusinessObjectDescriptor moduleDescriptor = GetObjectDescriptor(objectName);
            
            if (moduleDescriptor != null)
            {
                // Scans in insertion order and returns the key of the first field whose
                // DisplayFieldName matches, or null if none does.
                for (int i = 0; i < moduleDescriptor.Fields.Count; i++)
                {
                    if (((BusinessObjectFieldDescriptor)moduleDescriptor.Fields[i].Value).DisplayFieldName == displayFieldName)
                    {
                        return moduleDescriptor.Fields[i].Key.ToString();
                    }
                }
            }
            return null;
        }
		public ArrayList GetManagedLists()
		{
			ArrayList managedDescriptors = new ArrayList();

			// Hashtable order is unspecified, so the returned list has no guaranteed order.
			IEnumerator ide = mRootDescriptors.Keys.GetEnumerator();
			BusinessObjectDescriptor descriptor;
			while (ide.MoveNext())
			{
				descriptor = mRootDescriptors[ide.Current] as BusinessObjectDescriptor;

				if (descriptor != null)
				{
					// Only descriptors flagged IsManagedList are collected; a placeholder from
					// ForceObjectPath counts only once ApplyValues has copied that flag onto it.
					if (descriptor.IsManagedList)
					{
						managedDescriptors.Add(descriptor);
					}
				}
			}
			return managedDescriptors;
		}

        public IListTypeDefinitionsList ManagedListDefinitions
        {
            get
            {
                return mManagedListTypeDefinitions;
            }
            set
            {
                mManagedListTypeDefinitions = value;
            }
        }

        public void AddModule()
        {                     
        }

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			// Enumerates the stored descriptors; adding a descriptor during enumeration makes the
			// enumerator throw InvalidOperationException.
			return mRootDescriptors.Values.GetEnumerator();
		}

		#endregion
	}
}
