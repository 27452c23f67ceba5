/*
 * Read-only reference item held by CustomerUserDefinedField4LookupList. That list builds it from a
 * reader row through PopulateROObject, or from an updated CustomerUserDefinedField4 through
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
    public class ROCustomerUserDefinedField4 : ReferenceItem
    {
        #region Constructors

        //Constructor For new Read Only Objects
        private ROCustomerUserDefinedField4()
            : base(true)
        { }
        private ROCustomerUserDefinedField4(ROCustomerUserDefinedField4 fromItem)
            : base(fromItem)
        {

        }
        private ROCustomerUserDefinedField4(CustomerUserDefinedField4 fromItem)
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
        internal static ROCustomerUserDefinedField4 GetROCustomerUserDefinedField4(SafeDataReader reader, bool textBased)
        {
            ROCustomerUserDefinedField4 retValue = new ROCustomerUserDefinedField4();
            retValue.Fetch(reader, textBased);
            return retValue;
        }
        internal static ROCustomerUserDefinedField4 NewROCustomerUserDefinedField4(CustomerUserDefinedField4 user4)
        {
            return new ROCustomerUserDefinedField4(user4);
        }


        public static FieldCollection GetSelectProperties()
        {
            // Uses the same type name as CustomerUserDefinedField4.GetSelectProperties, so both
            // forms select by one name.
            return ReferenceItem.GetSelectProperties(typeof(CustomerUserDefinedField4).Name, true);
        }



        #endregion
    }
}
