/*
 * Read-only reference item for CustomerUserDefinedField3 entries. It is built either from the
 * current row of a data reader or from an editable CustomerUserDefinedField3. GetSelectProperties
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
    public class ROCustomerUserDefinedField3 : ReferenceItem
    {
        #region Constructors

        //Constructor For new Read Only Objects
        private ROCustomerUserDefinedField3()
            : base(true)
        { }
        private ROCustomerUserDefinedField3(ROCustomerUserDefinedField3 fromItem)
            : base(fromItem)
        {

        }
        private ROCustomerUserDefinedField3(CustomerUserDefinedField3 fromItem)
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
        internal static ROCustomerUserDefinedField3 GetROCustomerUserDefinedField3(SafeDataReader reader, bool textBased)
        {
            ROCustomerUserDefinedField3 retValue = new ROCustomerUserDefinedField3();
            retValue.Fetch(reader, textBased);
            return retValue;
        }
        internal static ROCustomerUserDefinedField3 NewROCustomerUserDefinedField3(CustomerUserDefinedField3 user3)
        {
            return new ROCustomerUserDefinedField3(user3);
        }


        public static FieldCollection GetSelectProperties()
        {
            // Keyed by the editable type's name, CustomerUserDefinedField3, not by this read-only
            // type's name.
            return ReferenceItem.GetSelectProperties(typeof(CustomerUserDefinedField3).Name, true);
        }



        #endregion
    }
}
