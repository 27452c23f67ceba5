/*
 * Keeps an editable list of CustomerUserDefinedField1 items, created only through static
 * factories. The factories either build an empty list or load one through the Session2 singleton
 * with an optional condition, then register it on the "CustomerUserDefinedField1" channel. The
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
    public class CustomerUserDefinedField1sList : ManagedListBase
    {
		#region Constructors

        /// <summary>
        /// Private so that every instance comes from a factory and so is registered on the channel.
        /// </summary>
        private CustomerUserDefinedField1sList ()
        { /* Require use of factory methods */ }

		#endregion //End of Constructors

		#region Properties

        /// <summary>
        /// The as cast returns null for an element of another type.
        /// </summary>
        public CustomerUserDefinedField1 this[int index]
        {
            get
            {
                return List[index] as CustomerUserDefinedField1;
            }
        }

		#endregion //End of Properties

		#region Methods

		/// <summary>
		/// These typed wrappers accept only CustomerUserDefinedField1; the base methods do the
		/// work.
		/// </summary>
		public void Add(CustomerUserDefinedField1 item)
		{
			base.Add(item);
		}		

		public void Remove(CustomerUserDefinedField1 item)
		{
			base.Remove(item);
		}

        public bool Contains(CustomerUserDefinedField1 item)
        {
            return base.Contains(item);
        }

		#endregion //End of Methods

		#region Factory Methods

        public static CustomerUserDefinedField1sList NewCustomerUserDefinedField1sList()
        {
            CustomerUserDefinedField1sList newObj = new CustomerUserDefinedField1sList();
            newObj.RegisterToChannel("CustomerUserDefinedField1");
            return newObj;
        }
		
        /// <summary>
        /// Passes a null condition, which DefaultCriteria receives as it is.
        /// </summary>
        public static CustomerUserDefinedField1sList GetCustomerUserDefinedField1sList()
        {
            return GetCustomerUserDefinedField1sList(null);
        }
        public static CustomerUserDefinedField1sList GetCustomerUserDefinedField1sList(Condition searchCondition)
        {
            // Because of the as cast, the registration below relies on GetList returning this list
            // type.
            CustomerUserDefinedField1sList result = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(CustomerUserDefinedField1sList)))  as CustomerUserDefinedField1sList;
            result.RegisterToChannel("CustomerUserDefinedField1");

            return result;
        }

		#endregion //End of Factory Methods

		#region Abstract implementation

        /// <summary>
        /// Creates a new item but does not add it to this list.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return CustomerUserDefinedField1.NewCustomerUserDefinedField1();
        }

        protected override FieldCollection GetSelectFields()
        {
            return CustomerUserDefinedField1.GetSelectProperties();
        }

        /// <summary>
        /// Builds one item from the reader's current position.
        /// </summary>
        protected override BacchusBusinessBase2 PopulateObject (SafeDataReader reader)
        {
            return CustomerUserDefinedField1.GetCustomerUserDefinedField1(reader);
        }

        /// <summary>
        /// Returns a fresh, empty list that is already registered on the channel.
        /// </summary>
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewCustomerUserDefinedField1sList();
        }

        /// <summary>
        /// The same literal as the channel name used by the factories.
        /// </summary>
        protected override string GetFetchContext()
        {
            return "CustomerUserDefinedField1";
        }
		#endregion

        #region ListManagerBase implementation
        /// <summary>
        /// Filters on the parent item's ID; for example, a parent with ID 42 gives the condition
        /// parent path = 42.
        /// </summary>
        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            return GetCustomerUserDefinedField1sList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }
        protected override ManagedListBase DoFetchChildren(int parentID)
        {
			// -1 means no parent and selects items whose parent path IS NULL; any other value,
			// such as 42, becomes an equality test on that ID.
			if(parentID == -1)
				return GetCustomerUserDefinedField1sList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
			else
            return GetCustomerUserDefinedField1sList(new SimpleCondition(GetParentIDPath(), "=", parentID));
        }
        #endregion //End of ListManagerBase implementation
    }
}
