/*
 * Read-only reference entry for an equipment item location. It is built from a data reader row, or
 * copied from another read-only entry or from an editable EquipmentItemLocation. Its parameterless
 * constructor and GetSelectProperties both pass true to the base, so rows are read with the same
 * flag the fields were selected with.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    [Serializable]
    public class ROEquipmentItemLocation : ReferenceItem
    {
        #region Constructors

        private ROEquipmentItemLocation()
            : base(true)
        {
        }

        private ROEquipmentItemLocation(ROEquipmentItemLocation fromItem)
            : base(fromItem)
        {
        }

        private ROEquipmentItemLocation(EquipmentItemLocation fromRootItem)
            : base(fromRootItem)
        {
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Hides the base static method and keys the fields by the EquipmentItemLocation name, not
        /// this class's name.
        /// </summary>
        new public static FieldCollection GetSelectProperties()
        {
            return ReferenceItem.GetSelectProperties(typeof(EquipmentItemLocation).Name, true);
        }

        /// <summary>
        /// Reads the reader's current row; textBased is passed to Fetch unchanged.
        /// </summary>
        internal static ROEquipmentItemLocation GetROEquipmentItemLocation(SafeDataReader reader, bool textBased)
        {
            ROEquipmentItemLocation item = new ROEquipmentItemLocation();
            item.Fetch(reader, textBased);
            return item;
        }

        #region Non-Factory Methods

        internal static ROEquipmentItemLocation NewROEquipmentItemLocation(ROEquipmentItemLocation fromItem)
        {
            return new ROEquipmentItemLocation(fromItem);
        }

        internal static ROEquipmentItemLocation NewROEquipmentItemLocation(EquipmentItemLocation fromRootItem)
        {
            return new ROEquipmentItemLocation(fromRootItem);
        }
        #endregion

        #endregion


    }
}
