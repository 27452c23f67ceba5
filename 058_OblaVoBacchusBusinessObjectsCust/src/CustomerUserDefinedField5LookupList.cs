/*
 * Read-only lookup list of ROCustomerUserDefinedField5 items for CustomerUserDefinedField5
 * entries. Each static factory either builds an empty list or asks the session for one, by default
 * criteria or by a search condition, and registers it on the "CustomerUserDefinedField5" channel
 * before returning it. The overrides in the Data Access region supply what a fetch needs: select
 * fields taken from ROCustomerUserDefinedField5, one read-only item per reader row, and fixed
 * names for the fetch context and stored procedure. NewROFromRootObject turns a
 * CustomerUserDefinedField5 into its read-only form.
 */
using System;
using System.Collections.Generic;

using System.Data.SqlClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;
using CSLA.Data;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
    [Serializable()]
    public class CustomerUserDefinedField5LookupList
        : BacchusLookupCollectionBase
    {
        #region Constructors
        /// <summary>
        /// Private, so lists come only from the static factories below.
        /// </summary>
        private CustomerUserDefinedField5LookupList() : base() { }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Returns null rather than throwing when the entry at index is not an
        /// ROCustomerUserDefinedField5.
        /// </summary>
        public ROCustomerUserDefinedField5 this[int index]
        {
            get { return List[index] as ROCustomerUserDefinedField5; }
        }

        /// <summary>
        /// Linear scan that returns the first item whose ID matches, or null when none does; the
        /// typed foreach expects every entry to be an ROCustomerUserDefinedField5.
        /// </summary>
        public ROCustomerUserDefinedField5 ROCustomerUserDefinedField5ByID(int ID)
        {
            foreach (ROCustomerUserDefinedField5 obj in List)
            {
                if (obj.ID == ID)
                    return obj;
            }
            return null;
        }

        public static CustomerUserDefinedField5LookupList NewCustomerUserDefinedField5LookupList()
        {
            CustomerUserDefinedField5LookupList retValue = new CustomerUserDefinedField5LookupList();
            // Same channel name as the other two factories and as FetchContext.
            retValue.RegisterToChannel("CustomerUserDefinedField5");
            return retValue;
        }
        public static CustomerUserDefinedField5LookupList GetCustomerUserDefinedField5LookupList()
        {
            // RegisterToChannel runs on the result of the as-cast, so the session must hand back
            // this exact list type.
            CustomerUserDefinedField5LookupList retValue = Session2.Instance().GetList(new DefaultCriteria(typeof(CustomerUserDefinedField5LookupList))) as CustomerUserDefinedField5LookupList;
            retValue.RegisterToChannel("CustomerUserDefinedField5");
            return retValue;
        }

        /// <summary>
        /// Get a LookupList collection using the specified search criteria
        /// </summary>
        /// <param name="searchCondition"></param>
        /// <returns></returns>
        public static CustomerUserDefinedField5LookupList GetCustomerUserDefinedField5LookupList(OblaVo.Filters.Conditions.Condition searchCondition)
        {
            // Unlike the parameterless factory, this one passes the condition in a
            // DynamicCriteria.
            CustomerUserDefinedField5LookupList retValue = Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(CustomerUserDefinedField5LookupList))) as CustomerUserDefinedField5LookupList;
            retValue.RegisterToChannel("CustomerUserDefinedField5");
            return retValue;
        }

        #endregion

        #region Data Access

        #region Get a Lookup List

        #region Delegates

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            // ROCustomerUserDefinedField5 picks its fields by the CustomerUserDefinedField5 type
            // name, the same name the editable item selects by.
            return ROCustomerUserDefinedField5.GetSelectProperties();
        }


        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROCustomerUserDefinedField5.GetROCustomerUserDefinedField5(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "CustomerUserDefinedField5"; }
        }
        protected override string FetchSprocName
        {
            get { return "SelectCustomerUserDefinedField5s"; }
        }

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // Yields null for any object that is not a CustomerUserDefinedField5; otherwise wraps
            // it through the read-only item's factory.
            return updatedObject is CustomerUserDefinedField5 ? ROCustomerUserDefinedField5.NewROCustomerUserDefinedField5(updatedObject as CustomerUserDefinedField5) : null;
        }

        #endregion

        #endregion

        #endregion
    }
}
