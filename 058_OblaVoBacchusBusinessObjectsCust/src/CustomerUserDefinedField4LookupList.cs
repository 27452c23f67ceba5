/*
 * Read-only lookup list of ROCustomerUserDefinedField4 items for CustomerUserDefinedField4
 * entries. Each static factory either builds an empty list or asks the session for one, by default
 * criteria or by a search condition, and registers it on the "CustomerUserDefinedField4" channel
 * before returning it. The overrides in the Data Access region supply what a fetch needs: select
 * fields taken from ROCustomerUserDefinedField4, one read-only item per reader row, and fixed
 * names for the fetch context and stored procedure. NewROFromRootObject turns a
 * CustomerUserDefinedField4 into its read-only form.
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
    public class CustomerUserDefinedField4LookupList
        : BacchusLookupCollectionBase
    {
        #region Constructors
        /// <summary>
        /// Private, so lists come only from the static factories below.
        /// </summary>
        private CustomerUserDefinedField4LookupList() : base() { }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Returns null rather than throwing when the entry at index is not an
        /// ROCustomerUserDefinedField4.
        /// </summary>
        public ROCustomerUserDefinedField4 this[int index]
        {
            get { return List[index] as ROCustomerUserDefinedField4; }
        }

        /// <summary>
        /// Linear scan that returns the first item whose ID matches, or null when none does; the
        /// typed foreach expects every entry to be an ROCustomerUserDefinedField4.
        /// </summary>
        public ROCustomerUserDefinedField4 ROCustomerUserDefinedField4ByID(int ID)
        {
            foreach (ROCustomerUserDefinedField4 obj in List)
            {
                if (obj.ID == ID)
                    return obj;
            }
            return null;
        }

        public static CustomerUserDefinedField4LookupList NewCustomerUserDefinedField4LookupList()
        {
            CustomerUserDefinedField4LookupList retValue = new CustomerUserDefinedField4LookupList();
            // Same channel name as the other two factories and as FetchContext.
            retValue.RegisterToChannel("CustomerUserDefinedField4");
            return retValue;
        }
        public static CustomerUserDefinedField4LookupList GetCustomerUserDefinedField4LookupList()
        {
            // RegisterToChannel runs on the result of the as-cast, so the session must hand back
            // this exact list type.
            CustomerUserDefinedField4LookupList retValue = Session2.Instance().GetList(new DefaultCriteria(typeof(CustomerUserDefinedField4LookupList))) as CustomerUserDefinedField4LookupList;
            retValue.RegisterToChannel("CustomerUserDefinedField4");
            return retValue;
        }

        /// <summary>
        /// Get a LookupList collection using the specified search criteria
        /// </summary>
        /// <param name="searchCondition"></param>
        /// <returns></returns>
        public static CustomerUserDefinedField4LookupList GetCustomerUserDefinedField4LookupList(OblaVo.Filters.Conditions.Condition searchCondition)
        {
            // Unlike the parameterless factory, this one passes the condition in a
            // DynamicCriteria.
            CustomerUserDefinedField4LookupList retValue = Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(CustomerUserDefinedField4LookupList))) as CustomerUserDefinedField4LookupList;
            retValue.RegisterToChannel("CustomerUserDefinedField4");
            return retValue;
        }

        #endregion

        #region Data Access

        #region Get a Lookup List

        #region Delegates

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            // ROCustomerUserDefinedField4 picks its fields by the CustomerUserDefinedField4 type
            // name, the same name the editable item selects by.
            return ROCustomerUserDefinedField4.GetSelectProperties();
        }


        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROCustomerUserDefinedField4.GetROCustomerUserDefinedField4(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "CustomerUserDefinedField4"; }
        }
        protected override string FetchSprocName
        {
            get { return "SelectCustomerUserDefinedField4s"; }
        }

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // Yields null for any object that is not a CustomerUserDefinedField4; otherwise wraps
            // it through the read-only item's factory.
            return updatedObject is CustomerUserDefinedField4 ? ROCustomerUserDefinedField4.NewROCustomerUserDefinedField4(updatedObject as CustomerUserDefinedField4) : null;
        }

        #endregion

        #endregion

        #endregion
    }
}
