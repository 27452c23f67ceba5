/*
 * Event data naming the list item to delete and whether its children should be deleted too; both
 * can be set after construction.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.CommonTypes
{
	public class ItemDeletedEventArgs : EventArgs
	{
		#region Properties
		public ManagedListItemBase
			Item
		{
			get;
			set;
		}

		public bool
			DeleteChildren
		{
			get;
			set;
		}
		#endregion

		#region Constructors
		public ItemDeletedEventArgs(ManagedListItemBase itemToEdit, bool deleteChildren)
		{
			Item = itemToEdit;
			DeleteChildren = deleteChildren;
		}
		#endregion
	}
}
