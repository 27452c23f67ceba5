/*
 * Read-only reference entry for an activity outcome. It is built from a data reader row, or copied
 * from another read-only entry or from an editable ActivityOutcome. It passes true to the base
 * both in its parameterless constructor and in GetSelectProperties, as the location, item-type and
 * standard-item entries do.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA;
using CSLA.Data;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    [Serializable]
    public class ROActivityOutcome : ReferenceItem
    {
        #region Constructors

        private ROActivityOutcome()
            : base(true)
        {
        }

        private ROActivityOutcome(ROActivityOutcome fromItem)
            : base(fromItem)
        {
        }

        private ROActivityOutcome(ActivityOutcome fromItem)
            : base(fromItem)
        {
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Hides the base static method; the select fields are keyed by the ActivityOutcome type
        /// name, not this class's name.
        /// </summary>
        new public static FieldCollection GetSelectProperties()
        {
            return ReferenceItem.GetSelectProperties(typeof(ActivityOutcome).Name, true);
        }

        /// <summary>
        /// Reads the reader's current row; textBased is passed to Fetch unchanged.
        /// </summary>
        internal static ROActivityOutcome GetROActivityOutcome(SafeDataReader reader, bool textBased)
        {
            ROActivityOutcome item = new ROActivityOutcome();
            item.Fetch(reader, textBased);
            return item;
        }

        #region Non-Factory Methods

        internal static ROActivityOutcome NewROActivityOutcome(ROActivityOutcome fromItem)
        {
            return new ROActivityOutcome(fromItem);
        }

        internal static ROActivityOutcome NewROActivityOutcome(ActivityOutcome fromItem)
        {
            return new ROActivityOutcome(fromItem);
        }
        #endregion

        #endregion


    }
}
