/*
 * Holds the people and groups an activity item folder is published to. It fills in the
 * type-specific parts of FolderPublishedToItemsCollection: the stored procedure used to load
 * entries, how a reader row becomes a child, and how a new person or group entry is built.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	#region Business Class

    [Serializable]
    public class ActivityItemFolderPublishedToItemsCollection : FolderPublishedToItemsCollection
    {
		#region Constructors

		private ActivityItemFolderPublishedToItemsCollection()
		: base()
		{
			//Prevent direct creation
            this.AllowSort = true;
            this.AllowFind = true;
            MarkAsChild();
            base.RegisterToObjects();
        }
		#endregion

		#region Accessors

        #region Static Methods


        internal static ActivityItemFolderPublishedToItemsCollection NewActivityItemFolderPublishedToItemsCollection()
        {
            return new ActivityItemFolderPublishedToItemsCollection();
        }

        /// <summary>
        /// Loads at once by handing the parent folder to the inherited Fetch.
        /// </summary>
        internal static ActivityItemFolderPublishedToItemsCollection GetActivityItemFolderPublishedToItemsCollection(ActivityItemFolder parent)
        {
            ActivityItemFolderPublishedToItemsCollection obj = new ActivityItemFolderPublishedToItemsCollection();
            obj.Fetch(parent);
            return obj;
        }

        #endregion

        #endregion // Business Properties and Methods


		#region Data Access

        /// <summary>
        /// Each row read by the base fetch becomes an ActivityItemFolderPublishedToItem.
        /// </summary>
        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return ActivityItemFolderPublishedToItem.GetActivityItemFolderPublishedToItem(reader);
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectActivityItemFolderPublishedToItemsByActivityItemFolderIDOnActivityItemFolderID";
            }
        }

        /// <summary>
        /// isGroup picks which pair is filled: true sets GroupID and GroupName, false sets PersonID
        /// and PersonName, and the other pair is left untouched. For example, id 42 with isGroup
        /// false gives a person entry with PersonID 42. The entry itself gets a new Session2 ID.
        /// </summary>
        protected override OblaVo.Bacchus.BusinessObjects.Common.FolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup)
        {
            ActivityItemFolderPublishedToItem item = ActivityItemFolderPublishedToItem.NewActivityItemFolderPublishedToItem();
            if (!isGroup)
            {
                item.PersonID = id;
                item.PersonName = name;
            }
            else
            {
                item.GroupID = id;
                item.GroupName = name;
            }
            return item;
        }
        #endregion // Data Access
    }
	#endregion // Business Collection
}
