/*
 * Describes a business object for client code: its name, its field descriptors keyed by field
 * name, display and filter column lists, search and lookup-list settings, and a parent-child tree
 * of descriptors. Most constructors chain back to the parameterless one. That one always creates
 * the empty column lists and field collection, so they are not null after construction unless
 * DisplayColumns or FilterColumns is later set to null. ApplyValues copies one descriptor's
 * settings onto another, and AddFields or the field-taking constructor fill the field collection
 * by each field's Name.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata
{
	public class BusinessObjectDescriptor
	{
		/// <summary>
		/// Created once in the default constructor and exposed through the get-only Fields, so
		/// callers can add to it but never replace it.
		/// </summary>
		BusinessObjectFieldDescriptorCollection mFields;
		/// <summary>
		/// Kept in step with Parent only through the Parent setter; adding a descriptor here
		/// directly does not set that descriptor's Parent.
		/// </summary>
		public List<BusinessObjectDescriptor> Children = new List<BusinessObjectDescriptor>();
		private ObjectSelectStyle mSelectStyle;
		private BusinessObjectDescriptor mParent;
		private string mName;
		private string mDefaultSearchFields = string.Empty;
		private string mDisplayFields = string.Empty;
        private string mLookupListDisplayName = string.Empty;
        /// <summary>
        /// Lookup lists show the "Name" member unless another member name is assigned.
        /// </summary>
        private string mLookupListDisplayMember = "Name";

		public BusinessObjectDescriptor()
		{
			// Sets an empty name and fresh lists, so every constructor chained through here starts
			// from a usable, non-null state.
			Name = string.Empty;
			DisplayColumns = new ArrayList();
			FilterColumns = new ArrayList();
			mFields = new BusinessObjectFieldDescriptorCollection();
		}

		public BusinessObjectDescriptor(string objectName, ObjectSelectStyle selectStyle) : this()
		{
			Name = objectName;
			// Only ObjectSelectStyle.Browse makes the descriptor browseable; any other style
			// leaves IsBrowseable false.
			IsBrowseable = (selectStyle == ObjectSelectStyle.Browse);
		}

		public BusinessObjectDescriptor(string objectName, ObjectSelectStyle selectStyle, params BusinessObjectFieldDescriptor[] fields)
			: this()
		{
			Name = objectName;
			mSelectStyle = selectStyle;
			IsBrowseable = selectStyle == ObjectSelectStyle.Browse;

			foreach (BusinessObjectFieldDescriptor field in fields)
			{
				// Each field is stored under its own Name; a null entry in fields throws when its
				// Name is read.
				mFields.Add(field.Name, field);
			}
		}

		public BusinessObjectDescriptor(string objectName, ObjectSelectStyle selectStyle, params string[] displayColumns)
			: this()
		{
			Name = objectName;
			mSelectStyle = selectStyle;
			IsBrowseable = selectStyle == ObjectSelectStyle.Browse;

			// Copies the names into the list made by the default constructor; calling with no
			// column names leaves it empty.
			DisplayColumns.AddRange(displayColumns);
		}

		public BusinessObjectDescriptor(string name, bool isBrowsable)
			: this()
		{
			Name = name;
			IsBrowseable = isBrowsable;
		}

		public BusinessObjectDescriptor(string name, bool isBrowsable, bool isManagedList)
			: this(name, isBrowsable)
		{
			IsManagedList = isManagedList;
		}

		public BusinessObjectDescriptor(string name, bool isBrowsable, bool isManagedList, bool useSearchControl)
			: this(name, isBrowsable, isManagedList)
		{
			UseSearchControl = useSearchControl;
		}

		public BusinessObjectDescriptor(string name, bool isBrowsable, ArrayList displayColumns, ArrayList filterColumns)
			: this(name, isBrowsable)
		{
			// ArrayList.AddRange throws ArgumentNullException if either list passed in is null.
			DisplayColumns.AddRange(displayColumns);
			FilterColumns.AddRange(filterColumns);
		}


		public BusinessObjectDescriptor(string name, bool isBrowsable, ArrayList displayColumns, ArrayList filterColumns, string defaultSearchFields)
			: this(name, isBrowsable, displayColumns, filterColumns)
		{
			DefaultSearchFields = defaultSearchFields;
		}

		public BusinessObjectDescriptor(string name, bool isBrowsable, ArrayList displayColumns, ArrayList filterColumns, string defaultSearchFields, string displayFields)
			: this(name, isBrowsable, displayColumns, filterColumns, defaultSearchFields)
		{
			DefaultSearchFields = defaultSearchFields;
			mDisplayFields = displayFields;
		}

		public BusinessObjectDescriptor(string name, bool isBrowsable, ArrayList displayColumns, ArrayList filterColumns, string defaultSearchFields, bool isManagedList)
			: this(name, isBrowsable, displayColumns, filterColumns, defaultSearchFields)
		{
			IsManagedList = isManagedList;
		}

		public BusinessObjectDescriptor(string name, bool isBrowsable, ArrayList displayColumns, ArrayList filterColumns , string defaultSearchFields , bool isManagedList , bool useSearchControl )
			: this(name, isBrowsable , displayColumns , filterColumns , defaultSearchFields , isManagedList )
		{
			UseSearchControl = useSearchControl;
		}

		public BusinessObjectDescriptor Parent
		{
			get { return mParent; }
			set
			{
				// Assigning the parent it already has does nothing, which keeps the descriptor
				// from being added twice to that parent's Children.
				if (this.Parent != value)
				{
					if (this.Parent != null)
					{
						// Detaches from the old parent first, so the descriptor is never listed
						// under two parents; moving from A to B removes it from A.Children, then
						// adds it to B.Children.
						this.Parent.Children.Remove(this);
					}

					mParent = value;

					if (this.Parent != null)
					{
						// Parent now reads the new value, so the descriptor is appended to the new
						// parent's Children; assigning null only detaches it.
						this.Parent.Children.Add(this);
					}
				}
			}
		}
		public BusinessObjectFieldDescriptorCollection Fields
		{
			get { return mFields; }
		}

		public string DisplayFields
		{
			get { return mDisplayFields; }
		}

		public IEnumerable<BusinessObjectFieldDescriptor> FieldDescriptors
		{
			get
			{
				// The cast is lazy: values are converted as the sequence is enumerated, and a
				// stored value that is not a BusinessObjectFieldDescriptor throws
				// InvalidCastException only at that point.
				return Fields.AllValues.Cast<BusinessObjectFieldDescriptor>();
			}
		}

		public string DefaultSearchFields
		{
			get { return mDefaultSearchFields; }
			set { SetDefaultSearchFields(value); }
		}

		private void SetDefaultSearchFields(string value)
		{
			mDefaultSearchFields = value;
		}

		public bool IsBrowseable { get; set; }


		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				mName = value;
			}
		}
		public ArrayList DisplayColumns { get; set; }

		public ArrayList FilterColumns { get; set; }

		public bool IsManagedList { get; set; }

		public bool UseSearchControl { get; set; }

        public string LookupListDisplayName
        {
            get
            {
                // A null or empty stored name falls back to Name; with Name "Contact" and nothing
                // assigned, the lookup list is labelled "Contact".
                if (string.IsNullOrEmpty(mLookupListDisplayName))
                {
                    return Name;
                }
                else
                {
                    return mLookupListDisplayName;
                }
            }
            set
            {
                mLookupListDisplayName = value;
            }
        }

        public string LookupListDisplayMember
        {
            get { return mLookupListDisplayMember; }
            set { mLookupListDisplayMember = value; }
        }

        public Condition LookupListFilter { get; set; }

		public void ApplyValues(BusinessObjectDescriptor descriptor)
		{
			// The lookup-list settings, DisplayFields, Parent and Children are not copied and keep
			// their current values.
			DefaultSearchFields = descriptor.DefaultSearchFields;
			// Takes the same ArrayList instance rather than a copy, so later changes through
			// either descriptor's DisplayColumns show in both.
			DisplayColumns = descriptor.DisplayColumns;

			foreach (BusinessObjectFieldDescriptor field in descriptor.Fields.AllValues)
			{
				// Fields are appended to the existing collection, not replaced; applying the same
				// source twice adds each field name twice.
				Fields.Add(field.Name, field);
			}
			// Filter columns are appended as well, whereas DisplayColumns above is replaced
			// outright.
			FilterColumns.AddRange(descriptor.FilterColumns);
			IsBrowseable = descriptor.IsBrowseable;
			IsManagedList = descriptor.IsManagedList;

			// The source's name overwrites this descriptor's name.
			Name = descriptor.Name;
			UseSearchControl = descriptor.UseSearchControl;
		}

		public void AddFields(params BusinessObjectFieldDescriptor[] fields)
		{
			foreach (BusinessObjectFieldDescriptor field in fields)
			{
				// Uses the same keying as the field-taking constructor: each field goes in under
				// its own Name.
				Fields.Add(field.Name, field);
			}
		}
	}
}
