/*
 * Class-level metadata attributes that describe how a business list is shown, searched, edited and
 * registered. Most reuse the string or boolean base and store their single argument as Value; the
 * rest hold several typed settings. All of them are inherited by subclasses and allow only one
 * copy per class, so reading with inheritance returns the most derived class's attribute.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Attributes
{
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class DefaultSearchFieldsAttribute : ClientMetadataStringAttribute
	{
		/// <summary>
		/// Value keeps the search field list as one string exactly as passed; nothing here splits
		/// or checks it.
		/// </summary>
		public DefaultSearchFieldsAttribute(string defaultSearchFields)
			: base(defaultSearchFields)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class DisplayColumnsAttribute : ClientMetadataStringAttribute
	{
		public DisplayColumnsAttribute(string displayColumns)
			: base(displayColumns)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class EditorAttribute : ClientMetadataAttribute 
	{
		/// <summary>
		/// Stores the editor type without checking what it derives from; EditorType can still be
		/// changed afterwards.
		/// </summary>
		public EditorAttribute(Type editorType)
		{
			EditorType = editorType;
		}

		public Type EditorType { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class IsBrowseableAttribute : ClientMetadataBooleanAttribute
	{
		/// <summary>
		/// The parameterless form sets Value to true.
		/// </summary>
		public IsBrowseableAttribute() : base()
		{
		}

		public IsBrowseableAttribute(bool value) : base(value)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class IsFactoryObjectAttribute : ClientMetadataBooleanAttribute
	{
		public IsFactoryObjectAttribute()
			: base()
		{
		}

		/// <summary>
		/// The argument, whatever its name, is stored as the Value flag.
		/// </summary>
		public IsFactoryObjectAttribute(bool isBrowseable)
			: base(isBrowseable)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class IsManagedListAttribute : ClientMetadataBooleanAttribute
	{
		public IsManagedListAttribute() : base() { }

		public IsManagedListAttribute(bool value) : base(value)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class ListAttribute : ClientMetadataAttribute
	{
		/// <summary>
		/// The short form passes an empty string as AdminKey rather than null.
		/// </summary>
		public ListAttribute(string displayName, Type itemType, ModuleKey moduleKey, bool registerInAdmin) :
			this(displayName, itemType, moduleKey, registerInAdmin, string.Empty)
		{ }

		public ListAttribute(string displayName, Type itemType, ModuleKey moduleKey, bool registerInAdmin, string adminKey)
		{
			DisplayName = displayName;
			ItemType = itemType;
			ModuleKey = moduleKey;
			RegisterInAdmin = registerInAdmin;
			AdminKey = adminKey;
		}

		public string DisplayName { get; set; }
		public Type ItemType { get; set; }
		public ModuleKey ModuleKey { get; set; }
		public bool RegisterInAdmin { get; set; }
		public string AdminKey { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class LookupListDisplayNameAttribute : ClientMetadataStringAttribute
	{
		public LookupListDisplayNameAttribute(string lookupListDisplayName)
			: base(lookupListDisplayName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class LookupListFilterAttribute : ClientMetadataAttribute
	{
		/// <summary>
		/// Given only a field name, the filter compares with EqualTo and carries no values.
		/// </summary>
		public LookupListFilterAttribute(string fieldName)
			: this(fieldName, Filters.Conditions.Operator.EqualTo){}

		/// <summary>
		/// A null literal given to the params parameter binds to the array itself, so Values ends
		/// up null, not an array holding one null.
		/// </summary>
		public LookupListFilterAttribute(string fieldName, Filters.Conditions.Operator op)
			: this(fieldName, op, null){}

		public LookupListFilterAttribute(string fieldName, Filters.Conditions.Operator op, params object[] values)
			: base()
		{
			FieldName = fieldName;
			Operator = op;
			Values = values;
		}

		public string FieldName { get; private set; }
		public Filters.Conditions.Operator Operator { get; private set; }
		public object[] Values { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class ManagedListEditorAttribute : ClientMetadataAttribute 
	{
		public ManagedListEditorAttribute(Type itemType)
		{
			ItemType = itemType;
		}

		public Type ItemType { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class ReferenceListAttribute : ClientMetadataAttribute
	{
		/// <summary>
		/// The empty form leaves ItemType null and the other properties at their default values, to
		/// be filled in through the setters.
		/// </summary>
		public ReferenceListAttribute() {}

		/// <summary>
		/// Defaults the sub-type to FieldDataSubType.None.
		/// </summary>
		public ReferenceListAttribute(Type itemType, OblaVo.Bacchus.Security.Common.SecurableCommandID securableCommandID) : 
			this(itemType, securableCommandID, FieldDataSubType.None){}

		   public ReferenceListAttribute(Type itemType, OblaVo.Bacchus.Security.Common.SecurableCommandID securableCommandID, FieldDataSubType fieldDataSubType) : base()
	  	{
			ItemType = itemType;
			SecurableCommandID = securableCommandID; 
			FieldDataSubType = fieldDataSubType;
	  	}
		public FieldDataSubType FieldDataSubType { get; set; }
		public Type ItemType { get; set; }
		public OblaVo.Bacchus.Security.Common.SecurableCommandID SecurableCommandID { get; set; }

	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class UseSearchControlAttribute : ClientMetadataBooleanAttribute
	{
		/// <summary>
		/// Bare use sets Value to true.
		/// </summary>
		public UseSearchControlAttribute()
			: base()
		{
		}

		public UseSearchControlAttribute(bool value)
			: base(value)
		{
		}
	}
}
