/*
 * Supplies the activity-item links of an activity item folder. It fills in the parts of
 * FolderRelatedObjectsCollection that depend on the item type: the stored procedure name, how a
 * reader row becomes a child, and how a new link is made from an ID.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    [Serializable]
    public class ActivityItemFolderActivityItemsCollection : OblaVo.Bacchus.BusinessObjects.Common.FolderRelatedObjectsCollection
    {
		#region Constructors



		/// <summary>
		/// Private, so the two factory methods are the only way to create one; it is a child list
		/// with sorting and find enabled.
		/// </summary>
		private ActivityItemFolderActivityItemsCollection()
		: base()
		{
			this.AllowSort = true;
			this.AllowFind = true;
            MarkAsChild();
            base.RegisterToObjects();
        }
		#endregion

		#region Accessors

        public void Add(ActivityItemFolderActivityItem item)
        {
            AddItem(item);
        }


        #region Static Methods

        internal static ActivityItemFolderActivityItemsCollection NewActivityItemFolderActivityItemsCollection()
        {
            return new ActivityItemFolderActivityItemsCollection();
        }

        /// <summary>
        /// Loads at once by handing the folder to the inherited Fetch.
        /// </summary>
        internal static ActivityItemFolderActivityItemsCollection GetActivityItemFolderActivityItemsCollection(ActivityItemFolder activityItemFolder)
        {
            ActivityItemFolderActivityItemsCollection obj = new ActivityItemFolderActivityItemsCollection();
            obj.Fetch(activityItemFolder);
            return obj;
        }
        #endregion

        #endregion // Business Properties and Methods


        #region Data Access


        /// <summary>
        /// Each row read by the base fetch becomes an ActivityItemFolderActivityItem.
        /// </summary>
        protected override Common.BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return ActivityItemFolderActivityItem.GetActivityItemFolderActivityItem(reader);
        }

        /// <summary>
        /// The new link takes the given ID as its own.
        /// </summary>
        protected override OblaVo.Bacchus.BusinessObjects.Common.FolderRelatedObject CreateNewRelatedObject(int ID)
        {
            return ActivityItemFolderActivityItem.NewActivityItemFolderActivityItem(ID);
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectActivityItemFolderActivityItemsByActivityItemFolderIDOnActivityItemFolderID";
            }
        }
        #endregion // Data Access
    }
}
