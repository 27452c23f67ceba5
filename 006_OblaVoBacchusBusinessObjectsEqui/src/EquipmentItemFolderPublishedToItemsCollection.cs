/*
 * Published-to collection for an equipment-item folder, supplying its child type and fetch
 * procedure to the shared base. The folder-based factory loads rows for the given folder, the base
 * turns each row into a child through PopulateChildObject, and CreateNewPublishedToItem builds an
 * entry for a person or group when the base adds one.
 */
using System;
using System.Data.SqlClient;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// Summary description for EquipmentItemFolderPublishedToItemsCollection.
	/// </summary>
    [Serializable]
	public class EquipmentItemFolderPublishedToItemsCollection : FolderPublishedToItemsCollection
	{
        #region Constructors
        private EquipmentItemFolderPublishedToItemsCollection() { }
        #endregion

        #region Factory Methods
        internal static EquipmentItemFolderPublishedToItemsCollection NewEquipmentItemFolderPublishedToItemsCollection()
        {
            return new EquipmentItemFolderPublishedToItemsCollection();
        }

        /// <summary>
        /// Called from EquipmentItemFolder.FetchPublishedToItems with the owning folder.
        /// </summary>
        internal static EquipmentItemFolderPublishedToItemsCollection GetEquipmentItemFolderPublishedToItemsCollection(EquipmentItemFolder folder)
        {
            EquipmentItemFolderPublishedToItemsCollection col = new EquipmentItemFolderPublishedToItemsCollection();
            col.Fetch(folder);
            return col;
        }
        #endregion

        #region Create/Populate Objects

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return EquipmentItemFolderPublishedToItem.GetEquipmentItemFolderPublishedToItem(reader);
        }
        #endregion

        #region Sproc Accessors
        protected override string FetchSprocName { get { return "SelectEquipmentItemFolderPublishedToItemsByEquipmentItemFolderIDOnEquipmentItemFolderID"; } }
        #endregion

        #region Interface Methods
        /// <summary>
        /// The id and name go to the person fields when isGroup is false and to the group fields
        /// when it is true, so only one pair is set; e.g. (42, "Maintenance", true) sets GroupID 42
        /// and GroupName "Maintenance" and leaves the person fields untouched. The entry's own ID
        /// is a new session ID, separate from id.
        /// </summary>
        protected override FolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup)
        {
            EquipmentItemFolderPublishedToItem newItem = EquipmentItemFolderPublishedToItem.NewEquipmentItemFolderPublishedToItem();
            if (!isGroup)
            {
                newItem.PersonID = id;
                newItem.PersonName = name;
            }
            else
            {
                newItem.GroupID = id;
                newItem.GroupName = name;
            }
            return newItem;
        }
        #endregion
    }
}
