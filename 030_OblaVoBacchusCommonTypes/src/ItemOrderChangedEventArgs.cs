/*
 * Event data pairing a list item with its new sort order. The constructor sets both and they can
 * be changed later, so the -1 initializer is always overwritten.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.CommonTypes
{
	public class ItemOrderChangedEventArgs : EventArgs
	{
		#region Members
		private int mNewSortOrder = -1;
		#endregion

		#region Properties
		public int NewSortOrder
		{
			get{return mNewSortOrder;}
			set{mNewSortOrder = value;}
		}

		public ManagedListItemBase Item
		{
			get;
			set;
		}
		#endregion

		#region Constructors
		public ItemOrderChangedEventArgs(ManagedListItemBase itemToEdit, int newSortOrder)
		{
			mNewSortOrder = newSortOrder;
			Item = itemToEdit;
		}
		#endregion
	}
}
