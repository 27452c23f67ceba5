/*
 * Represents one person or group that an activity item folder is published to; it adds only
 * construction on top of FolderPublishedToItem and marks each instance as a child.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	#region Business Class

    [Serializable]
    public class ActivityItemFolderPublishedToItem : OblaVo.Bacchus.BusinessObjects.Common.FolderPublishedToItem
    {

		#region Business Properties and Methods


		#endregion

		#region Factory Methods

        private ActivityItemFolderPublishedToItem()
        {
            MarkAsChild();
        }
        private ActivityItemFolderPublishedToItem(int ID)
            : this()
        {
            SetID(ID);
        }

        /// <summary>
        /// Draws a fresh ID from Session2.NewID, whereas a related-item entry reuses the ID it is
        /// given.
        /// </summary>
        internal static ActivityItemFolderPublishedToItem NewActivityItemFolderPublishedToItem()
        {
            return new ActivityItemFolderPublishedToItem(Session2.NewID);
        }

        /// <summary>
        /// Builds an empty child and fills it from the current reader row through the inherited
        /// Fetch.
        /// </summary>
        internal static ActivityItemFolderPublishedToItem GetActivityItemFolderPublishedToItem(SafeDataReader reader)
        {
            ActivityItemFolderPublishedToItem obj = new ActivityItemFolderPublishedToItem();
            obj.Fetch(reader);
            return obj;
        }

		#endregion

		#region Data Access

		#region Fetch Methods


		#endregion

		#region Insert / Update / Delete Methods



		#endregion

		#endregion // Data Access
	}
	#endregion
}
