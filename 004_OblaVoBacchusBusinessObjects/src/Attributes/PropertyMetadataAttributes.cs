/*
 * Property-level metadata attributes that describe each field to the client: its data type,
 * display and search roles, grouping, requirement flags, default value and linked reference type.
 * Each may appear at most once per property. The boolean ones that offer a parameterless
 * constructor store true when used bare.
 */
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using System;

namespace OblaVo.Bacchus.BusinessObjects.Attributes
{
	[AttributeUsage(AttributeTargets.Property)]
	public class CanQuickAddAttribute : ClientMetadataBooleanAttribute
	{
		/// <summary>
		/// There is no parameterless form, so the flag must always be stated.
		/// </summary>
		public CanQuickAddAttribute(bool value)
			: base(value)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class CanSetDefaultAttribute : ClientMetadataBooleanAttribute
	{
		public CanSetDefaultAttribute(bool value)
			: base(value)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class CanWizardAttribute : ClientMetadataBooleanAttribute
	{
		public CanWizardAttribute(bool value)
			: base(value)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class DataTypeAttribute : ClientMetadataAttribute
	{
		/// <summary>
		/// The one-argument form assumes FieldDataSubType.None, so Numeric alone is mapped to
		/// DataType.Integer by DataTypeUtils.GetDataTypeFromFieldDataType.
		/// </summary>
		public DataTypeAttribute(FieldDataType fieldDataType) : this(fieldDataType, FieldDataSubType.None){}
		public DataTypeAttribute(FieldDataType fieldDataType, FieldDataSubType fieldDataSubType)
		{
			FieldDataType = fieldDataType;
			FieldDataSubType = fieldDataSubType;
		}

		public FieldDataType FieldDataType { get; set; }
		public FieldDataSubType FieldDataSubType { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class DefaultSearchFieldAttribute : ClientMetadataBooleanAttribute
	{
		/// <summary>
		/// Chains to the bool form with true, so bare use sets Value to true.
		/// </summary>
		public DefaultSearchFieldAttribute()
			: this(true)
		{
		}

		public DefaultSearchFieldAttribute(bool value)
			: base(value)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class DisplayColumnAttribute : ClientMetadataBooleanAttribute
	{
		public DisplayColumnAttribute()
			: base()
		{
		}

		public DisplayColumnAttribute(bool value)
			: base(value)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class DisplayFieldNameAttribute : ClientMetadataStringAttribute
	{
		public DisplayFieldNameAttribute(string displayFieldName)
			: base(displayFieldName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class FilterColumnAttribute : ClientMetadataAttribute 
	{
		/// <summary>
		/// Both strings are stored as given, are not checked, and cannot change afterwards.
		/// </summary>
		public FilterColumnAttribute(string displayName, string referenceTypeName)
		{
			DisplayName = displayName;
			ReferenceTypeName = referenceTypeName;
		}
		
		public string DisplayName { get; private set; }
		public string ReferenceTypeName { get; private set; }
	}

	
	[AttributeUsage(AttributeTargets.Property)]
	public class GroupNameAttribute : ClientMetadataStringAttribute
	{
		public GroupNameAttribute(string groupName)
			: base(groupName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class PrintableAttribute : ClientMetadataAttribute
	{
		/// <summary>
		/// Carries no data; only the attribute's presence on a property matters.
		/// </summary>
		public PrintableAttribute()
			: base()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class ReferenceTypeNameAttribute : ClientMetadataStringAttribute
	{
		/// <summary>
		/// Defaults CanQuickAdd to true; the reference type name itself is kept as Value.
		/// </summary>
		public ReferenceTypeNameAttribute(string referenceTypeName) : this(referenceTypeName, true)
		{
		}

		public ReferenceTypeNameAttribute(string referenceTypeName, bool canQuickAdd) : base(referenceTypeName)
		{
			CanQuickAdd = canQuickAdd;
		}

		public bool CanQuickAdd { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class SystemRequiredAttribute : ClientMetadataBooleanAttribute
	{
		public SystemRequiredAttribute()
			: base()
		{
		}

		public SystemRequiredAttribute(bool value)
			: base(value)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class UserDefaultValueAttribute : ClientMetadataObjectAttribute
	{
		/// <summary>
		/// The parameterless form stores null as the default value.
		/// </summary>
		public UserDefaultValueAttribute() : this(null) { }
		public UserDefaultValueAttribute(object value) : base(value) { }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class UserRequiredAttribute : ClientMetadataBooleanAttribute
	{
		public UserRequiredAttribute()
			: base()
		{
		}

		public UserRequiredAttribute(bool value)
			: base(value)
		{
		}
	}
}
