/*
 * Holds a read-only set of ROCustomerUserDefinedField2 items that can be searched by ID. Instances
 * come only from the static factories, which either build an empty list or ask the Session2
 * singleton for a filled one. Every factory registers the result on the
 * "CustomerUserDefinedField2" channel before returning it. The overrides give the lookup base its
 * column set, its stored procedure, its fetch context and a builder that turns a reader into one
 * item, and NewROFromRootObject turns an edited CustomerUserDefinedField2 into its read-only form.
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
    /// A read only collection of ROCustomerUserDefinedField2
    /// </summary>
    [Serializable()]
    public class CustomerUserDefinedField2LookupList : BacchusLookupCollectionBase
    {
		#region Constructors

        /// <summary>
        /// Private so that every instance goes through a factory and is therefore registered on the
        /// channel.
        /// </summary>
        private CustomerUserDefinedField2LookupList()
        {	/* Require use of factory methods */  }

		#endregion //End of Constructors

		#region Properties
		
        /// <summary>
        /// Casts with as, so an element of another type comes back as null rather than raising an
        /// error; an index out of range is left to the underlying List.
        /// </summary>
        public ROCustomerUserDefinedField2 this[int index]
        {
            get
            {
                return List[index] as ROCustomerUserDefinedField2;
            }
        }

        /// <summary>
        /// Returns a ROCustomerUserDefinedField2 that has the specified ID
        /// </summary>
        /// <param name="ID">The ID of the object to return</param>
        /// <returns>The ROCustomerUserDefinedField2 object</returns>
        public ROCustomerUserDefinedField2 ROCustomerUserDefinedField2ByID(int ID)
        {
            // Scans in list order and returns on the first match, so with duplicate IDs the
            // earliest item wins: for items with IDs 3, 9, 9, asking for 9 gives the second
            // element.
            foreach (ROCustomerUserDefinedField2 item in List)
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
        /// Returns a new Customers.CustomerUserDefinedField2LookupList with no items
        /// </summary>
        /// <returns>A new Customers.CustomerUserDefinedField2LookupList</returns>
        public static CustomerUserDefinedField2LookupList NewCustomerUserDefinedField2LookupList()
        {
            CustomerUserDefinedField2LookupList result = new CustomerUserDefinedField2LookupList();
            // Even the empty list joins the same channel as the fetched ones.
            result.RegisterToChannel("CustomerUserDefinedField2");
            return result;
        }

        /// <summary>
        /// Returns a Customers.CustomerUserDefinedField2LookupList with all ROCustomerUserDefinedField2 items
        /// </summary>
        /// <returns>A list containing ROCustomerUserDefinedField2 items.</returns>

        public static CustomerUserDefinedField2LookupList GetCustomerUserDefinedField2LookupList()
        {
            // The criteria carry only the list type, so no filter is applied. Because of the as
            // cast, the registration on the next line relies on GetList returning this exact type.
            CustomerUserDefinedField2LookupList result = Session2.Instance().GetList(new DefaultCriteria(typeof(CustomerUserDefinedField2LookupList))) as CustomerUserDefinedField2LookupList;
            result.RegisterToChannel("CustomerUserDefinedField2");
            return result;
        }
        public static CustomerUserDefinedField2LookupList GetCustomerUserDefinedField2LookupList(Condition searchCondition)
        {
            // Passes the caller's condition in a DynamicCriteria, while the unfiltered overload
            // uses DefaultCriteria.
            CustomerUserDefinedField2LookupList result = Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(CustomerUserDefinedField2LookupList))) as CustomerUserDefinedField2LookupList;
            result.RegisterToChannel("CustomerUserDefinedField2");

            return result;
        }

		#endregion //End of Factory Methods

		#region Abstract implementation
        /// <summary>
        /// The column set comes from ROCustomerUserDefinedField2, the same type that
        /// PopulateROObject builds.
        /// </summary>
        protected override FieldCollection GetSelectFields()
        {
            return ROCustomerUserDefinedField2.GetSelectProperties();
        }
        /// <summary>
        /// Hands the reader and the textBased flag unchanged to the read-only factory.
        /// </summary>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROCustomerUserDefinedField2.GetROCustomerUserDefinedField2(reader, textBased);
        }

        /// <summary>
        /// The same literal as the channel name that every factory in this class registers on.
        /// </summary>
        protected override string FetchContext
        {
			get { return "CustomerUserDefinedField2"; }
        }

        /// <summary>
        /// The stored procedure name given to the lookup base.
        /// </summary>
        protected override string FetchSprocName
        {
            get { return "SelectCustomerUserDefinedField2s"; }
        }
        /// <summary>
        /// Only a CustomerUserDefinedField2 is converted. Any other updated object gives null, and
        /// so does null, because the is test is false for null.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            if (updatedObject is CustomerUserDefinedField2)
                return (ROCustomerUserDefinedField2.NewROCustomerUserDefinedField2(updatedObject as CustomerUserDefinedField2));
            else
                 return null;
        }
		#endregion
    }
}
