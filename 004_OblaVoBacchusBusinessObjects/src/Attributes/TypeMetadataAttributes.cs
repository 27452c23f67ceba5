/*
 * Class attributes linking a type to its item types and its list type. ItemTypeAttribute may be
 * repeated, and each copy counts as default unless IsDefault is set false as a named argument.
 * ListTypeAttribute appears at most once.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Attributes
{
	[AttributeUsage(AttributeTargets.Class, Inherited=true, AllowMultiple=true)]
	public class ItemTypeAttribute : Attribute
	{
		private Type mItemType;
		private bool mIsDefault = true;

 		public ItemTypeAttribute(Type itemType)
		{
			mItemType = itemType;
		}
		public Type ItemType
		{
			get
			{
				return mItemType;
			}
		}
		public bool IsDefault
		{
			get
			{
				return mIsDefault;
			}
			set
			{
				mIsDefault = value;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class, Inherited=true, AllowMultiple=false)]
	public class ListTypeAttribute : Attribute
	{
		private Type mListType;

		public ListTypeAttribute(Type listType)
		{
			mListType = listType;
		}
		public Type ListType
		{
			get
			{
				return mListType;
			}
		}
	}
}
