/*
 * Read-only reference item for customer references, built either from a data reader row or from an
 * editable CustomerReference. The select fields and DBAlias both use the name CustomerReference,
 * and CalculatedPath exposes the full name value held by the base class.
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
    public class ROCustomerReference : ReferenceItem
    {
        #region Constructor - Factory Methods

        protected ROCustomerReference()
            : base(true)
        { }
        
        private ROCustomerReference(ROCustomerReference fromItem)
            : base(fromItem)
        { }

        private ROCustomerReference(CustomerReference fromItem)
            : base(fromItem)
        { }
        #endregion

        #region Query Optimisation Select Code

        public static FieldCollection GetSelectProperties()
        {
            // Uses the same name as DBAlias below and passes true, as the protected constructor
            // does to its base.
            return GetSelectProperties("CustomerReference", true);
        }

        #endregion
        #region Properties

        public string CalculatedPath
        {
            get { return mFullName; }
        }

        #endregion
       
        #region Factory / Creator Methods

        internal static ROCustomerReference GetROCustomerReference(SafeDataReader reader, bool textBased)
        {
            ROCustomerReference temp = new ROCustomerReference();
            // The caller's textBased flag is handed to Fetch unchanged, so it decides how the row
            // is read.
            temp.Fetch(reader, textBased);
            return temp;
        }

        internal static ROCustomerReference NewROCustomerReference(CustomerReference customerRef)
        {
            return new ROCustomerReference(customerRef);
        }

        #endregion

        protected override string DBAlias
        {
            get { return "CustomerReference"; }
        }

    }
}
