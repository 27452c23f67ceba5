/*
 * Related-objects collection for an equipment-item folder. The base class drives loading with the
 * fetch procedure name and calls back here to turn each row into a child and to create a child for
 * a new link. A new collection starts empty, while the folder-based factory fills it for the given
 * folder.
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
	/// Summary description for EquipmentItemFolderEquipmentItemsCollection.
	/// </summary>
    [Serializable]
	public class EquipmentItemFolderEquipmentItemsCollection : FolderRelatedObjectsCollection
	{

        #region Constructors
        private EquipmentItemFolderEquipmentItemsCollection() {}
        #endregion

        #region Interface Methods

        /// <summary>
        /// Typed wrapper over the base AddItem, so direct additions take only this folder's child
        /// type.
        /// </summary>
        public void Add(EquipmentItemFolderEquipmentItem item)
        {
            AddItem(item);
        }

        #endregion

        #region Factory Methods

        internal static EquipmentItemFolderEquipmentItemsCollection NewEquipmentItemFolderEquipmentItemsCollection()
        {
            return new EquipmentItemFolderEquipmentItemsCollection();
        }

        /// <summary>
        /// Called from EquipmentItemFolder.FetchRelatedObjects with the owning folder, which the
        /// base Fetch uses to load its rows.
        /// </summary>
        internal static EquipmentItemFolderEquipmentItemsCollection GetEquipmentItemFolderEquipmentItemsCollection(EquipmentItemFolder folder)
        {
            EquipmentItemFolderEquipmentItemsCollection col = new EquipmentItemFolderEquipmentItemsCollection();
            col.Fetch(folder);
            return col;
        }

        #endregion

        #region Create/Populate Objects

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return EquipmentItemFolderEquipmentItem.GetEquipmentItemFolderEquipmentItem(reader);
        }

        /// <summary>
        /// Used by the base when a new related object is linked; the ID is the linked object's ID,
        /// passed through unchanged.
        /// </summary>
        protected override FolderRelatedObject CreateNewRelatedObject(int ID)
        {
            return EquipmentItemFolderEquipmentItem.NewEquipmentItemFolderEquipmentItem(ID);
        }

        #endregion

        #region Sproc Accessors
        /// <summary>
        /// Names the stored procedure the base Fetch runs to read the folder's rows.
        /// </summary>
        protected override string FetchSprocName { get { return "SelectEquipmentItemFolderEquipmentItemsByEquipmentItemFolderIDOnEquipmentItemFolderID"; } }

        #endregion
    }
}
