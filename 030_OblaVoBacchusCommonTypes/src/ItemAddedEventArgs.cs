/*
 * Event data for a newly added item: its name plus the parent's ID, visibility and child count.
 * The one constructor sets all of these, and each can be changed later.
 */
using System;

namespace OblaVo.Bacchus.CommonTypes
{
	public class ItemAddedEventArgs : EventArgs
	{
		#region Members
		/// <summary>
		/// The only constructor always overwrites these defaults (-1, true, 0).
		/// </summary>
		private int mParentID = -1;
		private bool mParentVisible = true;
		private int mParentChildCount = 0;
		#endregion

		#region Properties
		public string Name{get; set;}

		public int ParentID
		{
			get{return mParentID;}
			set{mParentID = value;}
		}

		public bool ParentVisible
		{
			get{return mParentVisible;}
			set{mParentVisible = value;}
		}

		public int ParentChildCount
		{
			get{return mParentChildCount;}
			set{mParentChildCount = value;}
		}
		#endregion

		#region Constructors
		public ItemAddedEventArgs(string name, int parentID, bool parentVisible, int parentChildCount)
		{
			Name = name;
			mParentID = parentID;
			mParentVisible = parentVisible;
			mParentChildCount = parentChildCount;
		}
		#endregion
	}
}
