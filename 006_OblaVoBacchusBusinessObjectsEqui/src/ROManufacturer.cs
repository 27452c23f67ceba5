/*
 * Read-only reference entry for a manufacturer, used as the element type of
 * ManufacturerLookupList. It is built from a reader row, or copied from another entry or from an
 * editable Manufacturer. It passes false to the base, matching Manufacturer itself.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    [Serializable]
    public class ROManufacturer : ReferenceItem
    {
        #region Constructors

        private ROManufacturer()
            : base(false)
        {
        }

        private ROManufacturer(ROManufacturer fromItem)
            : base(fromItem)
        {
        }

        private ROManufacturer(Manufacturer manufacturer)
            : base(manufacturer)
        {
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Hides the base static method and keys the fields by the Manufacturer name with the false
        /// flag that Manufacturer also uses.
        /// </summary>
        new public static FieldCollection GetSelectProperties()
        {
            return ReferenceItem.GetSelectProperties(typeof(Manufacturer).Name, false);
        }

        /// <summary>
        /// ManufacturerLookupList.PopulateROObject calls this for each fetched row.
        /// </summary>
        internal static ROManufacturer GetROManufacturer(SafeDataReader reader, bool textBased)
        {
            ROManufacturer item = new ROManufacturer();
            item.Fetch(reader, textBased);
            return item;
        }

        #region Non-Factory Methods

        internal static ROManufacturer NewROManufacturer(ROManufacturer fromItem)
        {
            return new ROManufacturer(fromItem);
        }

        /// <summary>
        /// ManufacturerLookupList uses this to turn a quick-added Manufacturer into a lookup entry.
        /// </summary>
        internal static ROManufacturer NewROManufacturer(Manufacturer fromRootItem)
        {
            return new ROManufacturer(fromRootItem);
        }
        #endregion

        #endregion


    }
}
