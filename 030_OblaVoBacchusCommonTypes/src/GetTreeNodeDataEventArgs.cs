/*
 * Event data carrying one settable parent tree-node ID, which the only constructor supplies.
 */
using System;

namespace OblaVo.Bacchus.CommonTypes
{
	public class GetTreeNodeDataEventArgs : EventArgs
	{
		#region Members
		private int mParentNodeID = -1;
		#endregion

		#region Properties
		public int ParentNodeID
		{
			get{return mParentNodeID;}
			set{mParentNodeID = value;}
		}
		#endregion

		#region Constructors
		public GetTreeNodeDataEventArgs(int parentNodeID)
		{
			mParentNodeID = parentNodeID;
		}
		#endregion
	}
}
