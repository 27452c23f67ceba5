/*
 * Read-only reference entry for an activity type. It is built from a data reader row, or copied
 * from another read-only entry or from an editable ActivityType. It passes false to the base in
 * its parameterless constructor and in GetSelectProperties, unlike the outcome and location
 * entries.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    [Serializable]
    public class ROActivityType : ReferenceItem
    {
        #region Constructors

        private ROActivityType()
            : base(false)
        {
        }

        private ROActivityType(ROActivityType fromItem)
            : base(fromItem)
        {
        }

        private ROActivityType(ActivityType fromRootItem)
            : base(fromRootItem)
        {
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Hides the base static method and keys the fields by the ActivityType name; the false
        /// flag matches the parameterless constructor.
        /// </summary>
        new public static FieldCollection GetSelectProperties()
        {
            return ReferenceItem.GetSelectProperties(typeof(ActivityType).Name, false);
        }

        /// <summary>
        /// Reads the reader's current row; textBased decides in Fetch whether columns are read by
        /// name or by position.
        /// </summary>
        internal static ROActivityType GetROActivityType(SafeDataReader reader, bool textBased)
        {
            ROActivityType item = new ROActivityType();
            item.Fetch(reader, textBased);
            return item;
        }

        #region Non-Factory Methods

        internal static ROActivityType NewROActivityType(ROActivityType fromItem)
        {
            return new ROActivityType(fromItem);
        }

        internal static ROActivityType NewROActivityType(ActivityType fromRootItem)
        {
            return new ROActivityType(fromRootItem);
        }
        #endregion

        #endregion


    }
}
