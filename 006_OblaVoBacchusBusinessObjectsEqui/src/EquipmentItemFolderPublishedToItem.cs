/*
 * Child entry recording one person or group an equipment-item folder is published to; every
 * constructor path marks it as a child. New entries get a fresh session ID, while fetched ones are
 * filled from a reader row after the parameterless constructor.
 */
using System;
using System.Data.SqlClient;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// Summary description for EquipmentItemFolderPublishedToItem.
	/// </summary>
    [Serializable]
	public class EquipmentItemFolderPublishedToItem : FolderPublishedToItem
	{
        #region Constructors
        public EquipmentItemFolderPublishedToItem() { MarkAsChild(); }

        public EquipmentItemFolderPublishedToItem(int ID) : this() { SetID(ID); }
        #endregion

        #region Factory Methods
        /// <summary>
        /// Only the ID is set here; the person or group fields are filled by the collection that
        /// creates the entry.
        /// </summary>
        internal static EquipmentItemFolderPublishedToItem NewEquipmentItemFolderPublishedToItem()
        {
            return new EquipmentItemFolderPublishedToItem(Session2.NewID);
        }

        internal static EquipmentItemFolderPublishedToItem GetEquipmentItemFolderPublishedToItem(SafeDataReader reader)
        {
            EquipmentItemFolderPublishedToItem item = new EquipmentItemFolderPublishedToItem();
            item.Fetch(reader);
            return item;
        }
        #endregion
    }
}
