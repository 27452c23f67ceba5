/*
 * Child entry linking an object ID to an equipment-item folder, either filled from a reader row or
 * created for a given ID; both paths run the parameterless constructor, so the object is always
 * marked as a child.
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
	/// Summary description for EquipmentItemFolderEquipmentItem.
	/// </summary>
    [Serializable]
	public class EquipmentItemFolderEquipmentItem : FolderRelatedObject
	{

        #region Constructors

        private EquipmentItemFolderEquipmentItem()
        {
            MarkAsChild();
        }

        /// <summary>
        /// Chains to this() so MarkAsChild runs before the ID is set.
        /// </summary>
        private EquipmentItemFolderEquipmentItem(int objectID) : this()
        {
            SetID(objectID);
        }
        
        #endregion

        #region Factory Methods

         internal static EquipmentItemFolderEquipmentItem GetEquipmentItemFolderEquipmentItem(SafeDataReader reader)
        {
            EquipmentItemFolderEquipmentItem equipmentItemFolderEquipmentItem = new EquipmentItemFolderEquipmentItem();
            equipmentItemFolderEquipmentItem.Fetch(reader);
            return equipmentItemFolderEquipmentItem;
        }

         /// <summary>
         /// Takes the linked object's ID as given; no new session ID is issued here.
         /// </summary>
         internal static EquipmentItemFolderEquipmentItem NewEquipmentItemFolderEquipmentItem(int objectID)
        {
            return new EquipmentItemFolderEquipmentItem(objectID);
        }

        #endregion
	}
}
