/*
 * Describes one field of a business object: name, caption, data type and subtype, required and
 * default-value flags, wizard and quick-add permissions, group, display field and a data kind.
 * Most constructors chain into the ten-argument constructor and then set one or two more values,
 * so the flags a field gets depend on which overload is called. The reference-list subclass sets
 * the same protected fields directly for Reference fields. DataKind is worked out from DataType
 * and DataSubType until a kind is assigned explicitly.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata
{
    /// <summary>
    /// Reference field pointing at a list of another type; the base parameterless constructor runs
    /// first, so flags not set here keep their declared defaults: quick add, wizard and defaults
    /// allowed, and not required.
    /// </summary>
    public class BusinessObjectReferenceListFieldDescriptor : BusinessObjectFieldDescriptor
    {
        /// <summary>
        /// Without a list type the subtype is Hierarchy, which DataKind turns into Tree.
        /// </summary>
        public BusinessObjectReferenceListFieldDescriptor(string fieldName, string referenceTypeName)
            : this(fieldName, referenceTypeName, FieldDataSubType.Hierarchy)
        {}

        public BusinessObjectReferenceListFieldDescriptor(string fieldName, string referenceTypeName, FieldDataSubType listType)
		{
            mName = fieldName;
            mDataType = FieldDataType.Reference;
            mDataSubType = listType;
            mReferenceTypeName = referenceTypeName;
		}
    }

	public class BusinessObjectFieldDescriptor
	{
        /// <summary>
        /// These initial values hold for the parameterless constructor and the subclass; the
        /// ten-argument constructor overwrites all of them except caption, group, display field and
        /// data kind.
        /// </summary>
        protected bool mSystemRequired = false;
        protected bool mUserRequired = false;
        protected object mUserDefaultValue = null;
        protected FieldDataSubType mDataSubType = FieldDataSubType.None;

        protected string mName = string.Empty;
        /// <summary>
        /// Null means no caption has been set, and Caption then falls back to Name.
        /// </summary>
        private string mCaption = null;
        protected bool mCanWizard = true;
        protected bool mCanSetDefault = true;
        protected string mReferenceTypeName = string.Empty;
        protected bool mCanQuickAdd = true;
        private OblaVo.Utilities.DataKind mDataKind = OblaVo.Utilities.DataKind.Undefined;

        protected FieldDataType mDataType = FieldDataType.String;
        protected string mGroupName = string.Empty;
        protected string mDisplayFieldName = string.Empty;

        public BusinessObjectFieldDescriptor()
        { }

        /// <summary>
        /// Quick add, wizard and defaults are allowed and the field is not user-required; only
        /// systemRequired comes from the caller.
        /// </summary>
        public BusinessObjectFieldDescriptor(string displayName, FieldDataType dataType, FieldDataSubType dataSubType, bool systemRequired, string referenceTypeName)
            : this(displayName, true, false, null, dataType, dataSubType, systemRequired, true, true, referenceTypeName)
		{
		}

        /// <summary>
        /// Passes an empty display field name, so the result matches the next constructor: quick
        /// add on, system-required off.
        /// </summary>
        public BusinessObjectFieldDescriptor(string displayName, FieldDataType dataType, FieldDataSubType dataSubType, string referenceTypeName)
            : this(displayName, "", dataType, dataSubType, referenceTypeName)
		{}
        public BusinessObjectFieldDescriptor(string displayName, string displayFieldName, FieldDataType dataType, FieldDataSubType dataSubType, string referenceTypeName)
            : this(displayName, true, false, null, dataType, dataSubType, false, true, true, referenceTypeName)
        {
            mDisplayFieldName = displayFieldName;
        }
        /// <summary>
        /// Built like the four-argument form, with quick add on and not system-required, then
        /// grouped under groupName.
        /// </summary>
        public BusinessObjectFieldDescriptor(string displayName, FieldDataType dataType, FieldDataSubType dataSubType, string referenceTypeName, string groupName)
            : this(displayName, dataType, dataSubType, referenceTypeName)
        {
            GroupName = groupName;
        }
        /// <summary>
        /// Same as the previous form, but systemRequired is applied after the chain and replaces
        /// the false passed through it.
        /// </summary>
        public BusinessObjectFieldDescriptor(string displayName, FieldDataType dataType, FieldDataSubType dataSubType, string referenceTypeName, string groupName, bool systemRequired)
            : this(displayName, dataType, dataSubType, referenceTypeName)
        {
            GroupName = groupName;
            mSystemRequired = systemRequired;
        }

		/// <summary>
		/// Quick add off, wizard and defaults on, and no reference type.
		/// </summary>
		public BusinessObjectFieldDescriptor(string displayName, FieldDataType dataType)
            : this(displayName, false, false, null, dataType, FieldDataSubType.None, false, true, true, string.Empty)
        {}

        /// <summary>
        /// Virtual field whose default value cannot be set; quick add and wizard come from the
        /// caller.
        /// </summary>
        public BusinessObjectFieldDescriptor(string displayName, bool canQuickAdd, bool canWizard)
            : this(displayName, canQuickAdd, false, null, FieldDataType.Virtual, FieldDataSubType.None, false, canWizard, false, string.Empty)
        {}

        public BusinessObjectFieldDescriptor(string displayName, FieldDataType dataType, FieldDataSubType dataSubType)
            : this(displayName, false, false, null, dataType, dataSubType, false, true, true, string.Empty)
        {}

        /// <summary>
        /// A Virtual field with quick add and default values off.
        /// </summary>
        public BusinessObjectFieldDescriptor(string fieldName)
            : this(fieldName, false, false, null, FieldDataType.Virtual, FieldDataSubType.None, false, true, false, string.Empty)
        {
            mName = fieldName;
        }
        /// <summary>
        /// Virtual field with quick add off and wizard and defaults on; only systemRequired comes
        /// from the caller.
        /// </summary>
        public BusinessObjectFieldDescriptor(string displayName, bool systemRequired)
            : this(displayName, false, false, null, FieldDataType.Virtual, FieldDataSubType.None, systemRequired, true, true, string.Empty)
		{
		}
        public BusinessObjectFieldDescriptor(string displayName, bool systemRequired, string groupName)
            : this(displayName, systemRequired)
        {
            GroupName = groupName;
        }
		/// <summary>
		/// Every chained constructor ends here; the first parameter becomes Name, which Caption
		/// also returns while no caption is set.
		/// </summary>
		public BusinessObjectFieldDescriptor(string displayName, bool canQuickAdd, bool userRequired, object userDefaultValue, FieldDataType dataType, FieldDataSubType dataSubType, bool systemRequired, bool canWizard, bool canSetDefault, string referenceTypeName)
			:this()
		{
			mName = displayName;
			mCanQuickAdd = canQuickAdd;
			mUserRequired = userRequired;
			mUserDefaultValue = userDefaultValue;
			mDataType = dataType;
			mDataSubType = dataSubType;
			mSystemRequired = systemRequired;
			mCanWizard = canWizard;
			mCanSetDefault = canSetDefault;
			ReferenceTypeName = referenceTypeName;
		}

		public string Name
		{
			get
			{
				return mName;
			}
		}

        public string Caption
        {
            get
            {
                // Only null falls back to Name; an empty caption stays empty, unlike
                // LookupListDisplayName on the object descriptor, which also falls back on empty.
                return mCaption  ?? Name;
            }
            set
            {
                mCaption = value;
            }
        }

		public bool CanWizard
		{
			get
			{
				return mCanWizard;
			}
			set
			{
				mCanWizard = value;
			}
		}

        public bool SystemRequired
		{
			get
			{
				return mSystemRequired;
			}
            set
            {
                mSystemRequired = value;
            }
		}

        public bool CanSetDefault
		{
			get
			{
				return mCanSetDefault;
			}
			set
			{
				mCanSetDefault = value;
			}
		}

        public string ReferenceTypeName
		{
			get
			{
				return mReferenceTypeName;
			}
			set
			{
				mReferenceTypeName = value;
			}
		}

        public bool CanQuickAdd
		{
			get
			{
				return mCanQuickAdd;
			}
			set
			{
				mCanQuickAdd = value;
			}
		}

        public bool UserRequired
		{
			get
			{
				return mUserRequired;
			}
			set
			{
				mUserRequired = value;
			}
		}

        public object UserDefaultValue
		{
			get
			{
				return mUserDefaultValue;
			}
			set
			{
				mUserDefaultValue = value;
			}
		}

        public FieldDataType DataType
		{
			get
			{
				return mDataType;
			}
			set
			{
				mDataType = value;
			}
		}
        public FieldDataSubType DataSubType
        {
            get
            {
                return mDataSubType;
            }
            set
            {
                mDataSubType = value;
            }
        }
        public string GroupName
		{
			get
			{
				return mGroupName;
			}
			set
			{
				mGroupName = value;
			}
		}

        public string DisplayFieldName
        {
            get { return mDisplayFieldName; }
            set { mDisplayFieldName = value; }
        }

        public bool Archived { get; set; }
        public bool IsConfidential {get;set;}
        public bool IsDynamicField {get;set;}
        public bool IsMatchingField { get; set; }
        public bool IsMultiSelect { get; set; }
        public bool IsSummaryField { get; set; }
        public bool OfficeUseOnly { get; set; }

        public OblaVo.Utilities.DataKind DataKind
        {
            get
            {
                // Undefined means no explicit kind; the kind is then worked out from the data type
                // on each read and is never stored.
                if (mDataKind == OblaVo.Utilities.DataKind.Undefined)
                {
                    switch (this.DataType)
                    {
                        // Date and DateTime give Date, Numeric gives Integer, and Fixed gives
                        // Fixed.
                        case FieldDataType.Date:
                        case FieldDataType.DateTime:
                            return OblaVo.Utilities.DataKind.Date;
                        case FieldDataType.Numeric:
                            return OblaVo.Utilities.DataKind.Integer;
                        case FieldDataType.Fixed:
                            return OblaVo.Utilities.DataKind.Fixed;
                        case FieldDataType.Reference:
                            // A Reference field is a Tree only with the Hierarchy subtype,
                            // otherwise Fixed; the reference-list subclass with its default
                            // subtype therefore reports Tree.
                            if (this.DataSubType == FieldDataSubType.Hierarchy)
                            {
                                return OblaVo.Utilities.DataKind.Tree;
                            }
                            else
                            {
                                return OblaVo.Utilities.DataKind.Fixed;
                            }
                        case FieldDataType.String:
                            // Memo strings give DisplayText; every other string subtype gives
                            // String.
                            if (this.DataSubType == FieldDataSubType.Memo)
                            {
                                return OblaVo.Utilities.DataKind.DisplayText;
                            }
                            else
                            {
                                return OblaVo.Utilities.DataKind.String;
                            }
                    }
                }
                // Reached for an explicit kind, or for a data type not listed above, such as
                // Virtual, which then reports Undefined.
                return mDataKind;
            }
            set 
            { 
                // Assigning Undefined switches the property back to deriving the kind.
                mDataKind = value; 
            }
        }
    }
}
