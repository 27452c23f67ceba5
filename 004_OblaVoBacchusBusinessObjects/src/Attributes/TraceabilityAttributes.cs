/*
 * Supports audit logging. One attribute ties a property to a custom IComparison type that decides
 * whether its old and new values are equal. Another gives a class its audit type name.
 * FriendlyNameHelper picks the text that identifies an object, reading a property that an
 * attribute names and otherwise falling back to ToString.
 */
using System;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Attributes
{
	[AttributeUsage(AttributeTargets.Property, Inherited=true, AllowMultiple=false)]
	public class AuditLogCustomComparisonAttribute : Attribute
	{
		private Type mComparisonType;

		public AuditLogCustomComparisonAttribute(Type type)
		{
			// Rejects any type that does not implement IComparison; because attributes are built
			// when read by reflection, the exception surfaces at that point. For example,
			// typeof(ByteArrayComparer) passes.
			if(type.GetInterface(typeof(IComparison).FullName) == null)
				throw new ArgumentException("Type does not implement IComparison" ,"type");
			mComparisonType = type;
		}
		public Type ComparisonType
		{
			get
			{
				return mComparisonType;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class, Inherited=true, AllowMultiple=false)]
	public class AuditLogTypeNameAttribute : Attribute
	{
		private string mTypeName = string.Empty;
		private string mFullTypeName = string.Empty;

		public AuditLogTypeNameAttribute(string typeName)
		{
			mFullTypeName = typeName;
			// Keeps only the text after the last dot, so "A.B.Order" gives "Order". With no dot,
			// LastIndexOf returns -1 and the whole string is kept.
			mTypeName = typeName.Substring(typeName.LastIndexOf('.')+1);
		}
		public string FullTypeName
		{
			get
			{
				return mFullTypeName;
			}
		}

		public string TypeName
		{
			get
			{
				return mTypeName;
			}
		}
	}

	public class FriendlyNameHelper
	{
		public static string GetFriendlyName(object businessObject)
		{
			//use FriendlyName as a default
			string propertyName = "FriendlyName";

			//check for a Traceability.FriendlyNameProperty attribute
			object[] attrs = businessObject.GetType().GetCustomAttributes(typeof(Traceability.AuditLogFriendlyNameAttribute), true);
			// Only the first matching attribute counts, including one inherited from a base class.
			if(attrs.GetLength(0)>0)
			{
				propertyName = ((Traceability.AuditLogFriendlyNameAttribute)attrs[0]).FriendlyNameProperty;
			}

			//get the PropertyInfo object for the friendly name property
			System.Reflection.PropertyInfo pi = businessObject.GetType().GetProperty(propertyName);
			// A missing property also falls back to ToString, for example when neither the
			// attribute nor a FriendlyName property exists.
			if(pi != null)
			{
				// Falls back to the object's ToString if the property's value is null.
				object value = pi.GetValue(businessObject, null);
				return value != null ? value.ToString() : businessObject.ToString();
			}
			else
			{
				return businessObject.ToString();
			}
		}
	}
}
