/*
 * Read-only reference item for CustomerUserDefinedField1 entries. It is built either from the
 * current row of a data reader or from an editable CustomerUserDefinedField1. GetSelectProperties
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
    public class ROCustomerUserDefinedField1 : ReferenceItem
    {
        #region Constructors

        //Constructor For new Read Only Objects
        private ROCustomerUserDefinedField1()
            : base(true)
        { }
        private ROCustomerUserDefinedField1(ROCustomerUserDefinedField1 fromItem)
            : base(fromItem)
        {

        }
        private ROCustomerUserDefinedField1(CustomerUserDefinedField1 fromItem)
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
        internal static ROCustomerUserDefinedField1 GetROCustomerUserDefinedField1(SafeDataReader reader, bool textBased)
        {
            ROCustomerUserDefinedField1 retValue = new ROCustomerUserDefinedField1();
            retValue.Fetch(reader, textBased);
            return retValue;
        }
        internal static ROCustomerUserDefinedField1 NewROCustomerUserDefinedField1(CustomerUserDefinedField1 user1)
        {
            return new ROCustomerUserDefinedField1(user1);
        }


        public static FieldCollection GetSelectProperties()
        {
            // Keyed by the editable type's name, CustomerUserDefinedField1, not by this read-only
            // type's name.
            return ReferenceItem.GetSelectProperties(typeof(CustomerUserDefinedField1).Name, true);
        }



        #endregion
    }
}
