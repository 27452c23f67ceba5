/*
 * Loads the activity history of one equipment item through Session2 by the item's ID, turning each
 * result row into an ActivityItem kept in an in-memory list that callers read.
 */
using System;
using CSLA;
using System.Collections;
using System.Data.SqlClient;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// Summary description for EquipmentItemHistoryFetcher.
	/// </summary>
	[Serializable]
	public class EquipmentItemHistoryFetcher : BacchusBusinessBase2
	{
		#region Member Variables
		/// <summary>
		/// Filled only by Fetch; callers get this same list through ActivityItems.
		/// </summary>
		private ArrayList mActivityItems = new ArrayList();

		#endregion

		#region Properties
		public ArrayList ActivityItems { get { return mActivityItems; } }

		#endregion

		#region IBacchusBusinessBase Implementation

		public static EquipmentItemHistoryFetcher Get(int equipmentItemID)
		{
			return Session2.Instance().GetObject 
				(new BacchusBusinessBase2.DefaultCriteria(equipmentItemID, typeof(EquipmentItemHistoryFetcher))) as EquipmentItemHistoryFetcher;
		}
		#endregion

		#region EquipmentItemHistoryItemFetcher Specific

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			// The current row is read before Read is called, so the reader must already be on the
			// first row; one item is added per row until Read returns false.
			do 
			{
				ActivityItem actItm = ActivityItem.GetActivityItem(reader);
				mActivityItems.Add(actItm);
			} while (reader.Read());
		}

        protected override string FetchSProcName { get { return "SelectActivityItemsByEquipmentItemID"; } }

        /// <summary>
        /// Empty, so a refetch leaves the loaded items as they are.
        /// </summary>
        protected override void ReFetch() { }

        #endregion

    }
}
