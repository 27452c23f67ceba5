using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace OblaVo.CommonStructures
{
	/// <summary>
	/// A list of items of one given type that describes that type's properties to data binding, so
	/// bound views get their columns even while the list is empty. The static members do the same
	/// for any list, taking the item type from its typed indexer or else from its first item.
	/// </summary>
	[Serializable]
	public class TypedList : ArrayList, ITypedList
	{
		private readonly Type mItemType;

		public TypedList(Type itemType)
		{
			mItemType = itemType;
		}

		public virtual PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return TypeDescriptor.GetProperties(AccessedItemType(mItemType, listAccessors));
		}

		public virtual string GetListName(PropertyDescriptor[] listAccessors)
		{
			return AccessedItemType(mItemType, listAccessors).Name;
		}

		public static PropertyDescriptorCollection GetItemProperties(IList list, PropertyDescriptor[] listAccessors)
		{
			return TypeDescriptor.GetProperties(AccessedItemType(ItemType(list), listAccessors));
		}

		public static string GetListName(IList list, PropertyDescriptor[] listAccessors)
		{
			return AccessedItemType(ItemType(list), listAccessors).Name;
		}

		/// <summary>
		/// With accessors, binding asks for the items of the list the last accessor leads to; a
		/// property that is no list gives its own type.
		/// </summary>
		private static Type AccessedItemType(Type itemType, PropertyDescriptor[] listAccessors)
		{
			if (listAccessors == null || listAccessors.Length == 0 || listAccessors[listAccessors.Length - 1] == null)
				return itemType;

			Type accessed = listAccessors[listAccessors.Length - 1].PropertyType;
			if (typeof(IEnumerable).IsAssignableFrom(accessed) && accessed != typeof(string))
				return IndexerType(accessed) ?? typeof(object);
			return accessed;
		}

		private static Type ItemType(IList list)
		{
			Type type = IndexerType(list.GetType());
			if (type != null)
				return type;
			foreach (object item in list)
			{
				if (item != null)
					return item.GetType();
			}
			return typeof(object);
		}

		/// <summary>
		/// The type of the most derived public int indexer that is typed (not object).
		/// </summary>
		private static Type IndexerType(Type listType)
		{
			for (Type t = listType; t != null; t = t.BaseType)
			{
				foreach (PropertyInfo property in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] index = property.GetIndexParameters();
					if (index.Length == 1 && index[0].ParameterType == typeof(int) && property.PropertyType != typeof(object))
						return property.PropertyType;
				}
			}
			return null;
		}
	}
}
