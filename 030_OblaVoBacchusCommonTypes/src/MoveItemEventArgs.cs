/*
 * Event data for moving a list item: the item, the ID of its new parent node and its new position
 * index. The constructor sets all three, and each can be changed later.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.CommonTypes
{
	public class MoveItemEventArgs : EventArgs
	{
		#region Members
		/// <summary>
		/// The only constructor overwrites these -1 defaults.
		/// </summary>
		private int mNewParentID = -1;
		private int mNewPositionIndex = -1;
		#endregion

		#region Properties
		public int NewParentID
		{
			get{return mNewParentID;}
			set{mNewParentID= value;}
		}

		public ManagedListItemBase Item
		{
			get;
			set;
		}

		public int NewPositionIndex
		{
			get{return mNewPositionIndex;}
			set{mNewPositionIndex = value;}
		}
		#endregion

		#region Constructors
		public MoveItemEventArgs(ManagedListItemBase itemToEdit, int newParentNodeID, int newPositionIndex)
		{
			mNewParentID = newParentNodeID;
			Item = itemToEdit;
			mNewPositionIndex = newPositionIndex;
		}
		#endregion
	}
}
