/*
 * Read-only reference item for fault categories, made from a data reader row by GetROFaultCategory
 * or from an editable FaultCategory by NewROFaultCategory. Selection and DBAlias both use the
 * FaultCategory name, and CalculatedPath returns the full name held by the base class.
 */
using System;
using CSLA;
using CSLA.Data;

using OblaVo.Filters.Conditions;
using OblaVo.Filters;
using OblaVo.QueryBuilder;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class ROFaultCategory : ReferenceItem
    {
        #region Constructor - Factory Methods

        protected ROFaultCategory()
            : base(true)
        { }
        
        private ROFaultCategory(ROFaultCategory fromItem)
            : base(fromItem)
        { }

        private ROFaultCategory(FaultCategory fromItem)
            : base(fromItem)
        { }
        #endregion

        #region Properties

        public string CalculatedPath
        {
            get { return mFullName; }
        }

        #endregion
        #region Factory / Creator Methods

        internal static ROFaultCategory GetROFaultCategory(SafeDataReader reader, bool textBased)
        {
            ROFaultCategory temp = new ROFaultCategory();
            // The new instance is filled from the reader's current row; textBased is passed
            // through unchanged.
            temp.Fetch(reader, textBased);
            return temp;
        }

        internal static ROFaultCategory NewROFaultCategory(FaultCategory faultCategory)
        {
            return new ROFaultCategory(faultCategory);
        }

        #endregion

        #region Query Optimisation Select Code

        public static FieldCollection GetSelectProperties()
        {
            // The name matches DBAlias below, and true matches the flag the protected constructor
            // passes to its base.
            return GetSelectProperties("FaultCategory", true);
        }

        #endregion

        protected override string DBAlias
        {
            get { return "FaultCategory"; }
        }
    }
}
