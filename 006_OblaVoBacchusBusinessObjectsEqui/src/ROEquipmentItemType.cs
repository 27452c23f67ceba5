/*
 * Read-only reference entry for an equipment item type. It is built from a data reader row, or
 * copied from another read-only entry or from an editable EquipmentItemType. Its parameterless
 * constructor and GetSelectProperties both pass true to the base.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    [Serializable]
    public class ROEquipmentItemType : ReferenceItem
    {
        #region Constructors

        private ROEquipmentItemType()
            : base(true)
        {
        }

        private ROEquipmentItemType(ROEquipmentItemType fromItem)
            : base(fromItem)
        {
        }

        private ROEquipmentItemType(EquipmentItemType fromRootItem)
            : base(fromRootItem)
        {
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Hides the base static method and keys the fields by the EquipmentItemType name, not this
        /// class's name.
        /// </summary>
        new public static FieldCollection GetSelectProperties()
        {
            return ReferenceItem.GetSelectProperties(typeof(EquipmentItemType).Name, true);
        }

        /// <summary>
        /// Reads the reader's current row; textBased is passed to Fetch unchanged.
        /// </summary>
        internal static ROEquipmentItemType GetROEquipmentItemType(SafeDataReader reader, bool textBased)
        {
            ROEquipmentItemType item = new ROEquipmentItemType();
            item.Fetch(reader, textBased);
            return item;
        }

        #region Non-Factory Methods

        internal static ROEquipmentItemType NewROEquipmentItemType(ROEquipmentItemType fromItem)
        {
            return new ROEquipmentItemType(fromItem);
        }

        internal static ROEquipmentItemType NewROEquipmentItemType(EquipmentItemType fromRootItem)
        {
            return new ROEquipmentItemType(fromRootItem);
        }
        #endregion

        #endregion


    }
}
