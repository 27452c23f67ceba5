/*
 * Holds a read-only set of ROCustomerUserDefinedField1 items that can be searched by ID. Instances
 * come only from the static factories, which either build an empty list or ask the Session2
 * singleton for a filled one. Every factory registers the result on the
 * "CustomerUserDefinedField1" channel before returning it. The overrides give the lookup base its
 * column set, its stored procedure, its fetch context and a builder that turns a reader into one
 * item, and NewROFromRootObject turns an edited CustomerUserDefinedField1 into its read-only form.
 */
namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	using System;
	using CSLA.Data;
	using CSLA;
	using OblaVo.QueryBuilder;
	using OblaVo.Filters.Conditions;
	using OblaVo.CSLAUtils.Session;
	using OblaVo.Bacchus.BusinessObjects.Common;

    /// <summary>
    /// A read only collection of ROCustomerUserDefinedField1
    /// </summary>
    [Serializable()]
    public class CustomerUserDefinedField1LookupList : BacchusLookupCollectionBase
    {
		#region Constructors

        /// <summary>
        /// Private so that every instance goes through a factory and is therefore registered on the
        /// channel.
        /// </summary>
        private CustomerUserDefinedField1LookupList()
        {	/* Require use of factory methods */  }

		#endregion //End of Constructors

		#region Properties
		
        /// <summary>
        /// Casts with as, so an element of another type comes back as null rather than raising an
        /// error; an index out of range is left to the underlying List.
        /// </summary>
        public ROCustomerUserDefinedField1 this[int index]
        {
            get
            {
                return List[index] as ROCustomerUserDefinedField1;
            }
        }

        /// <summary>
        /// Returns a ROCustomerUserDefinedField1 that has the specified ID
        /// </summary>
        /// <param name="ID">The ID of the object to return</param>
        /// <returns>The ROCustomerUserDefinedField1 object</returns>
        public ROCustomerUserDefinedField1 ROCustomerUserDefinedField1ByID(int ID)
        {
            // Scans in list order and returns on the first match, so with duplicate IDs the
            // earliest item wins: for items with IDs 5, 7, 7, asking for 7 gives the second
            // element.
            foreach (ROCustomerUserDefinedField1 item in List)
            {
                if (item.ID == ID)
                {
                    return item;
                }
            }
            // Gives null, not an exception, when the list is empty or no item has the ID.
            return null;
        }
		#endregion //End of Properties

		#region Factory Methods

        /// <summary>
        /// Returns a new Customers.CustomerUserDefinedField1LookupList with no items
        /// </summary>
        /// <returns>A new Customers.CustomerUserDefinedField1LookupList</returns>
        public static CustomerUserDefinedField1LookupList NewCustomerUserDefinedField1LookupList()
        {
            CustomerUserDefinedField1LookupList result = new CustomerUserDefinedField1LookupList();
            // Even the empty list joins the same channel as the fetched ones.
            result.RegisterToChannel("CustomerUserDefinedField1");
            return result;
        }

        /// <summary>
        /// Returns a Customers.CustomerUserDefinedField1LookupList with all ROCustomerUserDefinedField1 items
        /// </summary>
        /// <returns>A list containing ROCustomerUserDefinedField1 items.</returns>

        public static CustomerUserDefinedField1LookupList GetCustomerUserDefinedField1LookupList()
        {
            // The criteria carry only the list type, so no filter is applied. Because of the as
            // cast, the registration on the next line relies on GetList returning this exact type.
            CustomerUserDefinedField1LookupList result = Session2.Instance().GetList(new DefaultCriteria(typeof(CustomerUserDefinedField1LookupList))) as CustomerUserDefinedField1LookupList;
            result.RegisterToChannel("CustomerUserDefinedField1");
            return result;
        }
        public static CustomerUserDefinedField1LookupList GetCustomerUserDefinedField1LookupList(Condition searchCondition)
        {
            // Passes the caller's condition in a DynamicCriteria, while the unfiltered overload
            // uses DefaultCriteria.
            CustomerUserDefinedField1LookupList result = Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(CustomerUserDefinedField1LookupList))) as CustomerUserDefinedField1LookupList;
            result.RegisterToChannel("CustomerUserDefinedField1");

            return result;
        }

		#endregion //End of Factory Methods

		#region Abstract implementation
        /// <summary>
        /// The column set comes from ROCustomerUserDefinedField1, the same type that
        /// PopulateROObject builds.
        /// </summary>
        protected override FieldCollection GetSelectFields()
        {
            return ROCustomerUserDefinedField1.GetSelectProperties();
        }
        /// <summary>
        /// Hands the reader and the textBased flag unchanged to the read-only factory.
        /// </summary>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROCustomerUserDefinedField1.GetROCustomerUserDefinedField1(reader, textBased);
        }

        /// <summary>
        /// The same literal as the channel name that every factory in this class registers on.
        /// </summary>
        protected override string FetchContext
        {
			get { return "CustomerUserDefinedField1"; }
        }

        /// <summary>
        /// The stored procedure name given to the lookup base.
        /// </summary>
        protected override string FetchSprocName
        {
            get { return "SelectCustomerUserDefinedField1s"; }
        }
        /// <summary>
        /// Only a CustomerUserDefinedField1 is converted. Any other updated object gives null, and
        /// so does null, because the is test is false for null.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            if (updatedObject is CustomerUserDefinedField1)
                return (ROCustomerUserDefinedField1.NewROCustomerUserDefinedField1(updatedObject as CustomerUserDefinedField1));
            else
                 return null;
        }
		#endregion
    }
}
