using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Represents a custom attribute holding the item name for the child collection property that it decorates.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited=true, AllowMultiple=false)]
	public class ChildCollectionNameAttribute : Attribute
	{
		private string mItemName;

		/// <summary>
		/// Stores the item name that is used for elements of the decorated collection property.
		/// </summary>
		public ChildCollectionNameAttribute(string itemName)
		{
			mItemName = itemName;
		}
        public string ItemName
		{
			get { return mItemName; }
		}
	}
}
