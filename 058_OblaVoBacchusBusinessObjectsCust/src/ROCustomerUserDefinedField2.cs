/*
 * Read-only reference item for CustomerUserDefinedField2 entries. It is built either from the
 * current row of a data reader or from an editable CustomerUserDefinedField2. GetSelectProperties
 * names its fields by the editable type, not by this type.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using System.Data.SqlClient;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;
using CSLA.Data;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
    [Serializable()]
    public class ROCustomerUserDefinedField2 : ReferenceItem
    {
        #region Constructors

        //Constructor For new Read Only Objects
        private ROCustomerUserDefinedField2()
            : base(true)
        { }
        private ROCustomerUserDefinedField2(ROCustomerUserDefinedField2 fromItem)
            : base(fromItem)
        {

        }
        private ROCustomerUserDefinedField2(CustomerUserDefinedField2 fromItem)
            : base(fromItem)
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// Exposes the inherited mFullName field unchanged; nothing is computed here.
        /// </summary>
        public string CalculatedPath
        {
            get { return mFullName; }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates an empty item and fills it from the reader's current row; textBased is passed
        /// straight to Fetch.
        /// </summary>
        internal static ROCustomerUserDefinedField2 GetROCustomerUserDefinedField2(SafeDataReader reader, bool textBased)
        {
            ROCustomerUserDefinedField2 retValue = new ROCustomerUserDefinedField2();
            retValue.Fetch(reader, textBased);
            return retValue;
        }
        internal static ROCustomerUserDefinedField2 NewROCustomerUserDefinedField2(CustomerUserDefinedField2 user2)
        {
            return new ROCustomerUserDefinedField2(user2);
        }


        public static FieldCollection GetSelectProperties()
        {
            // Keyed by the editable type's name, CustomerUserDefinedField2, not by this read-only
            // type's name.
            return ReferenceItem.GetSelectProperties(typeof(CustomerUserDefinedField2).Name, true);
        }



        #endregion
    }
}
