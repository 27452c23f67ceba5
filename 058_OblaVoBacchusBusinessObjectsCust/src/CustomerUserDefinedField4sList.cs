/*
 * Keeps an editable list of CustomerUserDefinedField4 items, created only through static
 * factories. The factories either build an empty list or load one through the Session2 singleton
 * with an optional condition, then register it on the "CustomerUserDefinedField4" channel. The
 * overrides tell the managed-list base how to create an item, which columns to select, how to
 * build an item from a reader and how to get an empty list. The two DoFetchChildren overloads load
 * the items whose parent ID path matches a given parent.
 */
namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	using System;
	using CSLA;
	using CSLA.Data;
	using OblaVo.QueryBuilder;
	using OblaVo.Filters.Conditions;
	using OblaVo.CSLAUtils.Session;
	using OblaVo.Bacchus.BusinessObjects.Common;

    [Serializable()]
    public class CustomerUserDefinedField4sList : ManagedListBase
    {
		#region Constructors

        /// <summary>
        /// Private so that every instance comes from a factory and so is registered on the channel.
        /// </summary>
        private CustomerUserDefinedField4sList ()
        { /* Require use of factory methods */ }

		#endregion //End of Constructors

		#region Properties

        /// <summary>
        /// The as cast returns null for an element of another type.
        /// </summary>
        public CustomerUserDefinedField4 this[int index]
        {
            get
            {
                return List[index] as CustomerUserDefinedField4;
            }
        }

		#endregion //End of Properties

		#region Methods

		/// <summary>
		/// These typed wrappers accept only CustomerUserDefinedField4; the base methods do the
		/// work.
		/// </summary>
		public void Add(CustomerUserDefinedField4 item)
		{
			base.Add(item);
		}		

		public void Remove(CustomerUserDefinedField4 item)
		{
			base.Remove(item);
		}

        public bool Contains(CustomerUserDefinedField4 item)
        {
            return base.Contains(item);
        }

		#endregion //End of Methods

		#region Factory Methods

        public static CustomerUserDefinedField4sList NewCustomerUserDefinedField4sList()
        {
            CustomerUserDefinedField4sList newObj = new CustomerUserDefinedField4sList();
            newObj.RegisterToChannel("CustomerUserDefinedField4");
            return newObj;
        }
		
        /// <summary>
        /// Passes a null condition, which DefaultCriteria receives as it is.
        /// </summary>
        public static CustomerUserDefinedField4sList GetCustomerUserDefinedField4sList()
        {
            return GetCustomerUserDefinedField4sList(null);
        }
        public static CustomerUserDefinedField4sList GetCustomerUserDefinedField4sList(Condition searchCondition)
        {
            // Because of the as cast, the registration below relies on GetList returning this list
            // type.
            CustomerUserDefinedField4sList result = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(CustomerUserDefinedField4sList)))  as CustomerUserDefinedField4sList;
            result.RegisterToChannel("CustomerUserDefinedField4");

            return result;
        }

		#endregion //End of Factory Methods

		#region Abstract implementation

        /// <summary>
        /// Creates a new item with an ID from Session2.NewID but does not add it to this list.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return CustomerUserDefinedField4.NewCustomerUserDefinedField4();
        }

        protected override FieldCollection GetSelectFields()
        {
            return CustomerUserDefinedField4.GetSelectProperties();
        }

        /// <summary>
        /// Builds the item with its parameterless constructor and then calls Fetch on the reader
        /// with false.
        /// </summary>
        protected override BacchusBusinessBase2 PopulateObject (SafeDataReader reader)
        {
            return CustomerUserDefinedField4.GetCustomerUserDefinedField4(reader);
        }

        /// <summary>
        /// Returns a fresh, empty list that is already registered on the channel.
        /// </summary>
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewCustomerUserDefinedField4sList();
        }

        /// <summary>
        /// The same literal as the channel name used by the factories.
        /// </summary>
        protected override string GetFetchContext()
        {
            return "CustomerUserDefinedField4";
        }
		#endregion

        #region ListManagerBase implementation
        /// <summary>
        /// Filters on the parent item's ID; for example, a parent with ID 42 gives the condition
        /// parent path = 42.
        /// </summary>
        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            return GetCustomerUserDefinedField4sList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }
        protected override ManagedListBase DoFetchChildren(int parentID)
        {
			// -1 means no parent and selects items whose parent path IS NULL; any other value,
			// such as 42, becomes an equality test on that ID.
			if(parentID == -1)
				return GetCustomerUserDefinedField4sList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
			else
            return GetCustomerUserDefinedField4sList(new SimpleCondition(GetParentIDPath(), "=", parentID));
        }
        #endregion //End of ListManagerBase implementation
    }
}
