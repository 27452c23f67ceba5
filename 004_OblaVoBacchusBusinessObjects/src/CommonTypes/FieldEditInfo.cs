/*
 * Serializable description of one editable field: its name, owning context, data type, default
 * value and whether it is required. The constructors chain, each adding settings to the one before
 * it.
 */
using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
	[Serializable()]
	public class FieldEditInfo
	{
		string mFieldName = string.Empty;
		/// <summary>
		/// Serialized with the object; data saved without it reads as the enum's zero value.
		/// </summary>
		[OptionalField]
        private FieldDataType mDataType = FieldDataType.String;
		object mDefaultValue;
		string mContext = string.Empty;
		bool mRequired = false;

		public FieldEditInfo(){}
		
		public FieldEditInfo(string fieldName)
		{
			FieldName = fieldName;
		}

		public FieldEditInfo(string context, string fieldName) : this(fieldName)
		{			
			Context = context;
		}

		public FieldEditInfo(string context, string fieldName, FieldDataType dataType, object defaultValue) : this(context, fieldName)
		{
			DataType = dataType;
			DefaultValue = defaultValue;
		}

		#region Class Properties

		public object DefaultValue
		{
			get{return mDefaultValue;}
			set{mDefaultValue = value;}
		}

		public string FieldName
		{
			get{return mFieldName;}
			set{mFieldName = value;}
		}

		public FieldDataType DataType
		{
			get{return mDataType;}
			set{mDataType = value;}
		}

		/// <summary>
		/// Having a default only means DefaultValue is not null. Setting false clears it, while
		/// setting true does nothing.
		/// </summary>
		public bool HasDefaultValue
		{
			get{return DefaultValue != null;}
			set
			{
				if(!value)
				{
					DefaultValue = null;
				}
			}
		}

		public string DisplayValue { get { return FieldName; } }

		public string MetadataPath 
		{
			get
			{
				// Context "Order" with field "Total" gives "Order.Total"; with the default empty
				// context the result is ".Total".
				return (Context + "." + FieldName);
			}
		}

		public string Context 
		{
			get
			{
				return mContext;
			}
			set
			{
				mContext = value;
			}
		}

		public bool Required
		{
			get{return mRequired;}
			set{mRequired = value;}
		} 
		#endregion

		/// <summary>
		/// Returns the field name, so lists show fields by name.
		/// </summary>
		public override string ToString()
		{
			return DisplayValue;
		}
	}
}
