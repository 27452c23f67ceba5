/*
 * Read-only reference entry for a standard item, used as the element type of
 * StandardItemLookupList. It is built from a reader row, or copied from another entry or from an
 * editable StandardItem. It passes true to the base, matching StandardItem.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    [Serializable]
    public class ROStandardItem : ReferenceItem
    {
        #region Constructors

        private ROStandardItem()
            : base(true)
        {
        }

        private ROStandardItem(ROStandardItem fromItem)
            : base(fromItem)
        {
        }

        private ROStandardItem(StandardItem fromRootItem)
            : base(fromRootItem)
        {
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Hides the base static method and keys the fields by the StandardItem name with the true
        /// flag that StandardItem also uses.
        /// </summary>
        new public static FieldCollection GetSelectProperties()
        {
            return ReferenceItem.GetSelectProperties(typeof(StandardItem).Name, true);
        }

        /// <summary>
        /// StandardItemLookupList.PopulateROObject calls this for each fetched row.
        /// </summary>
        internal static ROStandardItem GetROStandardItem(SafeDataReader reader, bool textBased)
        {
            ROStandardItem item = new ROStandardItem();
            item.Fetch(reader, textBased);
            return item;
        }

        #region Non-Factory Methods

        internal static ROStandardItem NewROStandardItem(ROStandardItem fromItem)
        {
            return new ROStandardItem(fromItem);
        }

        /// <summary>
        /// StandardItemLookupList uses this to turn a quick-added StandardItem into a lookup entry.
        /// </summary>
        internal static ROStandardItem NewROStandardItem(StandardItem fromRootItem)
        {
            return new ROStandardItem(fromRootItem);
        }
        #endregion

        #endregion


    }
}
