/*
 * Keeps an editable list of CustomerUserDefinedField2 items, created only through static
 * factories. The factories either build an empty list or load one through the Session2 singleton
 * with an optional condition, then register it on the "CustomerUserDefinedField2" channel. The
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
    public class CustomerUserDefinedField2sList : ManagedListBase
    {
		#region Constructors

        /// <summary>
        /// Private so that every instance comes from a factory and so is registered on the channel.
        /// </summary>
        private CustomerUserDefinedField2sList ()
        { /* Require use of factory methods */ }

		#endregion //End of Constructors

		#region Properties

        /// <summary>
        /// The as cast returns null for an element of another type.
        /// </summary>
        public CustomerUserDefinedField2 this[int index]
        {
            get
            {
                return List[index] as CustomerUserDefinedField2;
            }
        }

		#endregion //End of Properties

		#region Methods

		/// <summary>
		/// These typed wrappers accept only CustomerUserDefinedField2; the base methods do the
		/// work.
		/// </summary>
		public void Add(CustomerUserDefinedField2 item)
		{
			base.Add(item);
		}		

		public void Remove(CustomerUserDefinedField2 item)
		{
			base.Remove(item);
		}

        public bool Contains(CustomerUserDefinedField2 item)
        {
            return base.Contains(item);
        }

		#endregion //End of Methods

		#region Factory Methods

        public static CustomerUserDefinedField2sList NewCustomerUserDefinedField2sList()
        {
            CustomerUserDefinedField2sList newObj = new CustomerUserDefinedField2sList();
            newObj.RegisterToChannel("CustomerUserDefinedField2");
            return newObj;
        }
		
        /// <summary>
        /// Passes a null condition, which DefaultCriteria receives as it is.
        /// </summary>
        public static CustomerUserDefinedField2sList GetCustomerUserDefinedField2sList()
        {
            return GetCustomerUserDefinedField2sList(null);
        }
        public static CustomerUserDefinedField2sList GetCustomerUserDefinedField2sList(Condition searchCondition)
        {
            // Because of the as cast, the registration below relies on GetList returning this list
            // type.
            CustomerUserDefinedField2sList result = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(CustomerUserDefinedField2sList)))  as CustomerUserDefinedField2sList;
            result.RegisterToChannel("CustomerUserDefinedField2");

            return result;
        }

		#endregion //End of Factory Methods

		#region Abstract implementation

        /// <summary>
        /// Creates a new item with an ID from Session2.NewID but does not add it to this list.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return CustomerUserDefinedField2.NewCustomerUserDefinedField2();
        }

        protected override FieldCollection GetSelectFields()
        {
            return CustomerUserDefinedField2.GetSelectProperties();
        }

        /// <summary>
        /// Builds the item with its parameterless constructor and then calls Fetch on the reader
        /// with false.
        /// </summary>
        protected override BacchusBusinessBase2 PopulateObject (SafeDataReader reader)
        {
            return CustomerUserDefinedField2.GetCustomerUserDefinedField2(reader);
        }

        /// <summary>
        /// Returns a fresh, empty list that is already registered on the channel.
        /// </summary>
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewCustomerUserDefinedField2sList();
        }

        /// <summary>
        /// The same literal as the channel name used by the factories.
        /// </summary>
        protected override string GetFetchContext()
        {
            return "CustomerUserDefinedField2";
        }
		#endregion

        #region ListManagerBase implementation
        /// <summary>
        /// Filters on the parent item's ID; for example, a parent with ID 42 gives the condition
        /// parent path = 42.
        /// </summary>
        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            return GetCustomerUserDefinedField2sList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }
        protected override ManagedListBase DoFetchChildren(int parentID)
        {
			// -1 means no parent and selects items whose parent path IS NULL; any other value,
			// such as 42, becomes an equality test on that ID.
			if(parentID == -1)
				return GetCustomerUserDefinedField2sList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
			else
            return GetCustomerUserDefinedField2sList(new SimpleCondition(GetParentIDPath(), "=", parentID));
        }
        #endregion //End of ListManagerBase implementation
    }
}
