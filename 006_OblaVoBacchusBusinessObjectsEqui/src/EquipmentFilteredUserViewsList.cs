/*
 * Presents a user views list narrowed to one view type through its Key, and describes its rows to
 * data binding as UserView properties.
 */
using System.ComponentModel;
using OblaVo.CommonStructures;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA;
using System.Reflection;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	public class EquipmentFilteredUserViewsList:FilterableCollectionBase, ITypedList
	{
		public EquipmentFilteredUserViewsList(UserViewsList list, int viewType): base(list)
		{
			// Passing viewType as both bounds narrows the range to that single Key value.
			Filters.Add(new  LongInRangeComparer("Key", viewType, viewType));
		}

		#region ITypedList Members

		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
            // Descriptors come from the UserView type rather than from the items, so binding still
            // gets columns when the list is empty.
            return System.ComponentModel.TypeDescriptor.GetProperties(typeof(UserView));
		}

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			return string.Empty;
		}

		#endregion
	}
}
