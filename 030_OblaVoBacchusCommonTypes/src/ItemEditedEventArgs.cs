/*
 * Event data carrying the edited list item; the constructor stores the reference as given, null
 * included, without checking it.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.CommonTypes
{
	public class ItemEditedEventArgs : EventArgs
	{
		#region Members
		#endregion

		#region Properties
		public ManagedListItemBase
			Item
		{
			get;
			set;
		}
		#endregion

		#region Constructors
		public ItemEditedEventArgs(ManagedListItemBase itemToEdit)
		{
			Item = itemToEdit;
		}
		#endregion
	}
}
