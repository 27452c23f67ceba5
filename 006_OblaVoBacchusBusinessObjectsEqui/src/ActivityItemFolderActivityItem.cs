/*
 * Represents one activity item linked to an activity item folder; it adds only construction on top
 * of FolderRelatedObject and marks each instance as a child.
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
    public class ActivityItemFolderActivityItem : OblaVo.Bacchus.BusinessObjects.Common.FolderRelatedObject
    {

		#region Business Properties and Methods


		#endregion

        #region Constructor

        private ActivityItemFolderActivityItem() 
        {
            MarkAsChild();
        }
        private ActivityItemFolderActivityItem(int ID):this()
        {
            this.SetID(ID);
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Uses objectID as this entry's own ID instead of drawing a new one from Session2.
        /// </summary>
        public static ActivityItemFolderActivityItem NewActivityItemFolderActivityItem(int objectID)
        {
            return new ActivityItemFolderActivityItem(objectID);
        }

        /// <summary>
        /// Builds an empty child and fills it from the current reader row through the inherited
        /// Fetch.
        /// </summary>
        internal static ActivityItemFolderActivityItem GetActivityItemFolderActivityItem(SafeDataReader reader)
        {
            ActivityItemFolderActivityItem obj = new ActivityItemFolderActivityItem();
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
