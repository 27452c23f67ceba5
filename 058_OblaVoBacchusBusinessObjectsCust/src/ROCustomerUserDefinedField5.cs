/*
 * Read-only reference item held by CustomerUserDefinedField5LookupList. That list builds it from a
 * reader row through PopulateROObject, or from an updated CustomerUserDefinedField5 through
 * NewROFromRootObject. Its select fields are looked up by the editable type's name.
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
    public class ROCustomerUserDefinedField5 : ReferenceItem
    {
        #region Constructors

        //Constructor For new Read Only Objects
        private ROCustomerUserDefinedField5()
            : base(true)
        { }
        private ROCustomerUserDefinedField5(ROCustomerUserDefinedField5 fromItem)
            : base(fromItem)
        {

        }
        private ROCustomerUserDefinedField5(CustomerUserDefinedField5 fromItem)
            : base(fromItem)
        {

        }
        #endregion

        #region Properties

        public string CalculatedPath
        {
            // Exposes the inherited mFullName field unchanged; nothing is computed here.
            get { return mFullName; }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates an empty item and fills it from the reader's current row; textBased is passed
        /// straight to Fetch.
        /// </summary>
        internal static ROCustomerUserDefinedField5 GetROCustomerUserDefinedField5(SafeDataReader reader, bool textBased)
        {
            ROCustomerUserDefinedField5 retValue = new ROCustomerUserDefinedField5();
            retValue.Fetch(reader, textBased);
            return retValue;
        }
        internal static ROCustomerUserDefinedField5 NewROCustomerUserDefinedField5(CustomerUserDefinedField5 user5)
        {
            return new ROCustomerUserDefinedField5(user5);
        }


        public static FieldCollection GetSelectProperties()
        {
            // Uses the same type name as CustomerUserDefinedField5.GetSelectProperties, so both
            // forms select by one name.
            return ReferenceItem.GetSelectProperties(typeof(CustomerUserDefinedField5).Name, true);
        }



        #endregion
    }
}
