using System;
using System.Collections.Generic;

using OblaVo.Utilities;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// The collection class that holds a list of <see cref="ROCustomer"/> objects.
	/// </summary>
	[Serializable]
    public class CustomerLookupList : BacchusLookupCollectionBase
	{
        #region Constructors and factory methods

		/// <summary>
		/// Private constructor.
		/// </summary>
        private CustomerLookupList()
		{

		}

        #endregion // Constructors and factory methods

        #region Accessor Methods

        /// <summary>
		/// Indexer accessor for ChildItems collection.
		/// </summary>
		/// <param name="index"></param>
		/// <returns>An <see cref="ROCustomer"/> item</returns>
        public new ROCustomer this[ int index ]
		{
            get { return List[index] as ROCustomer; }
		}

        /// <summary>
        /// Accessor to the CustomerList by ID.
        /// </summary>
        /// <param name="ID">The ID of the item to fetch</param>
        /// <returns>The item</returns>
        public ROCustomer ROCustomerByID(int ID)
        {
            // Linear search; returns the first match and null when no item has the ID.
            foreach (ROCustomer child in base.List)
            {
                if (child.ID == ID)
                    return child;
            }
            return null;
        }
		#endregion

        #region Data Access

		/// <summary>
		/// Factory method. Creates a new, empty <see cref="CustomerLookupList"/> object.
		/// The objects are read-only.
		/// </summary>
        /// <returns>A reference to the new <see cref="CustomerLookupList"/> object.</returns>
        public static CustomerLookupList NewCustomerLookupList()
        {
            CustomerLookupList cust = new CustomerLookupList();
            cust.RegisterToChannel("Customer");
            return cust;
        }
        /// <summary>
        /// Factory method. Loads a <see cref="CustomerLookupList"/> object from the database.
        /// The objects are read-only.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="CustomerLookupList"/> object.</returns>
        public static CustomerLookupList GetCustomerLookupList()
        {
            CustomerLookupList cust = (CustomerLookupList)Session2.Instance().GetList(
             new DefaultCriteria(typeof(CustomerLookupList)));
            cust.RegisterToChannel("Customer");
            return cust;
        }

        /// <summary>
        /// Factory method. Loads a <see cref="CustomerLookupList"/> object from the database.
        /// The objects are read-only.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="CustomerLookupList"/> object.</returns>
        public static CustomerLookupList GetCustomerLookupList(int id)
        {
            // The ID is passed to the condition as text and compared with "=" on Customer.ID, so
            // the list holds at most the matching customers.
            CustomerLookupList cust = Session2.Instance()
                .GetList(new DynamicCriteria(new SimpleCondition("Customer.ID", "=", id.ToString()), 
                    typeof(CustomerLookupList))) as CustomerLookupList;
            cust.RegisterToChannel("Customer");
            return cust;
        }

		/// <summary>
		/// Factory method. Loads a <see cref="CustomerLookupList"/> collection, based on given criteria.
		/// The objects are read-only.
		/// </summary>
        /// <param name="condition">A criteria to be used to filter results.</param>
        /// <returns>A reference to the fetched <see cref="CustomerLookupList"/> object.</returns>
        public static CustomerLookupList GetCustomerLookupList(Condition condition)
        {
            CustomerLookupList cust = Session2.Instance().GetList(
            new DynamicCriteria(condition, typeof(CustomerLookupList)))
            as CustomerLookupList;
            cust.RegisterToChannel("Customer");
            return cust;
        }

        /// <summary>
        /// Starts an asynchronous paged fetch; listPaged is called for each page and the call must
        /// be finished with EndPageCustomerLookupList.
        /// </summary>
        public static IAsyncResult BeginPageCustomerLookupList(Condition condition, ListPagedCallback listPaged,
            AsyncCallback callback, object state)
        {
            return Session2.Instance().BeginPageList(
                new DynamicCriteria(condition, typeof(CustomerLookupList)),
                listPaged, callback, state);
        }

        /// <summary>
        /// Completes a call started by BeginPageCustomerLookupList; paged results go to the
        /// callback, not to a returned list.
        /// </summary>
        public static void EndPageCustomerLookupList(IAsyncResult ar)
        {
            Session2.Instance().EndPageList(ar);
        }

        /// <summary>
        /// Synchronous paged fetch: pages are delivered through listPaged and no list is returned
        /// or registered to a channel.
        /// </summary>
        public static void PageCustomerLookupList(Condition condition, ListPagedCallback listPaged, object state)
        {
            Session2.Instance().PageList(
                new DynamicCriteria(condition, typeof(CustomerLookupList)),
                listPaged, state);
        }

        /// <summary>
        /// Gets the select fields required for the SelectAll query
        /// </summary>
        /// <returns></returns>
        protected override FieldCollection GetSelectFields()
        {
            return ROCustomer.GetSelectProperties();
        }

		/// <summary>
		/// Hydrates an object from the current member of the safe datareader.
		/// </summary>
		/// <param name="reader">Safe datareader</param>
        /// <param name="textBased">
        /// True if each property should be surrounded in a length declaration. 
        /// For example, @"250:indicent\233\233\233\233\233\233\233\233\233\233\233" 
        /// would show 'incident which is 250 chars. long
        /// </param>
        /// <exception cref="DataException">A general error ocurred with populating the business object</exception>
        /// <returns></returns>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
            return ROCustomer.GetROCustomer(reader, textBased);
		}

        /// <summary>
        /// FetchContext
        /// </summary>
        protected override string FetchContext
        {
            get { return "Customer"; }
        }

        /// <summary>
        /// Stored Procedure
        /// </summary>
        protected override string FetchSprocName
        {
            get { return "SelectCustomers"; }
        }
        /// <summary>
        /// Retrieve new readonly
        /// </summary>
        /// <param name="updatedObject"></param>
        /// <returns></returns>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // Any object implementing ICustomerSummary is accepted, not only one exact class;
            // others give null.
            if (updatedObject is ICustomerSummary)
                return ROCustomer.NewROCustomer(updatedObject as ICustomerSummary);
            return null;
        }

        /// <summary>
        /// Uses the private constructor directly, so the list is not registered to a channel.
        /// </summary>
        protected override BacchusReadOnlyCollectionBase2 CreateNewList()
        {
            return new CustomerLookupList();
        }
        #endregion
    }
}
