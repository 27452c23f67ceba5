/*
 * Records, on a property, the name of another property to use as its key field; the name is fixed
 * at construction and read through KeyField.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Attributes
{
	[AttributeUsage(AttributeTargets.Property, Inherited=true, AllowMultiple=false)]
	public class SystemKeyFieldAttribute : ClientMetadataAttribute
	{
		private string mKeyField;
		
		public SystemKeyFieldAttribute(string keyFieldPropertyName)
		{
			mKeyField = keyFieldPropertyName;
		}
		public string KeyField
		{
			get
			{
				return mKeyField;
			}
		}
	}
}
