using System;
using System.Data;
using CSLA;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	/// <summary>
	/// Read-only answer to whether a customer is referenced. GetConflictStatus wraps the customer
	/// ID in a criteria object and asks the session's GetObject for the result. DataPortal_Fetch
	/// then opens a connection and sets RefStatus to HasRefs or NoRefs, according to
	/// ReferenceChecker.FlatItemHasReferences for the item type "Customer" with that ID.
	/// </summary>
	public class CustomerRefStatusRO : OblaVo.Bacchus.BusinessObjects.Common.BacchusReadOnlyBase
	{
       	#region Business Methods

		private CustomerRefStatus mCustomerRefStatus;
        public CustomerRefStatus RefStatus
        {
            get { return mCustomerRefStatus; }
            // The setter is public, so callers can overwrite the fetched status.
            set { mCustomerRefStatus = value; }
        }

        #endregion

        #region Factory Methods

        [Serializable]
        private class Criteria : CriteriaBase
        {
            public int mCustomerID;

            public Criteria(int customerID)
                : base(typeof(CustomerRefStatusRO))
            {
                mCustomerID = customerID;
            }

			public int CustomerID
			{
			  get { return mCustomerID;}
			}
        }

        public static CustomerRefStatusRO GetConflictStatus(int customerID)
        {
            // The as-cast returns null if the session hands back an object of another type.
            return Session2.Instance().GetObject(new Criteria(customerID)) as CustomerRefStatusRO;
        }

        #endregion

        #region Data Access

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria c = (Criteria)criteria;

            using (IDbConnection connection = CreateConnection())
            {
                // The connection is closed in the finally block even when the reference check
                // throws.
                connection.Open();
                try
                {
                    Fetch(connection, c);
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        private void Fetch(IDbConnection conn, Criteria criteria)
        {
            OblaVo.Bacchus.BusinessObjects.Common.ReferenceChecker refChecker = new OblaVo.Bacchus.BusinessObjects.Common.ReferenceChecker();
            // Any reference found gives HasRefs, and otherwise the result is NoRefs. There is no
            // third state.
            if (refChecker.FlatItemHasReferences("Customer", criteria.CustomerID ))
            {
                RefStatus = CustomerRefStatus.HasRefs;
            }
            else
            {
                RefStatus = CustomerRefStatus.NoRefs;
            }
        }

		#endregion
	}
}
