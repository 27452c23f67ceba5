/*
 * Editable list of CustomerUserDefinedField4 items, each tied to a parent through a parent ID
 * path. Static factories build an empty list or load one from the session by a search condition,
 * and each registers its list on the "CustomerUserDefinedField4" channel. The data-access
 * overrides name the item's select fields, turn each reader row into one item, and supply a fresh
 * list and the fetch context. Both DoFetchChildren overloads load the entries under one parent,
 * given as a reference item or as an ID, through the condition factory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Data.SqlClient;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using CSLA.Data;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	[Serializable()]
	public class CustomerUserDefinedField4sList
		: ManagedListBase
	{
		#region Constructors

		private CustomerUserDefinedField4sList()
		{ /* require use of factory method */ }

		#endregion

		#region Indexer

		/// <summary>
		/// Returns null rather than throwing when the entry is of another type.
		/// </summary>
		public CustomerUserDefinedField4 this[int index]
		{
			get { return List[index] as CustomerUserDefinedField4; }
		}

		/// <summary>
		/// Typed wrapper over the base Add; Remove and Contains below wrap the base in the same
		/// way.
		/// </summary>
		public void Add(CustomerUserDefinedField4 user4)
        {
            base.Add(user4);
        }

        public void Remove(CustomerUserDefinedField4 user4)
        {
            base.Remove(user4);
        }

		#endregion

		#region Methods

        public bool Contains(CustomerUserDefinedField4 item)
        {
            return base.Contains(item);
        }
		#endregion

		#region Factory Methods

		public static CustomerUserDefinedField4sList NewCustomerUserDefinedField4sList()
		{
			CustomerUserDefinedField4sList retValue = new CustomerUserDefinedField4sList();
			retValue.RegisterToChannel("CustomerUserDefinedField4");
			return retValue;
		}
        public static CustomerUserDefinedField4sList GetCustomerUserDefinedField4sList()
        {
            // Passes a null condition through the one-argument overload, so both loaders share one
            // path.
            return GetCustomerUserDefinedField4sList((Condition)null);
        }

        /// <summary>
        /// Return a collection of CustomerUserDefinedField4 items.  The collection will contain only entries matching the specified
        /// search criteria
        /// </summary>
        public static CustomerUserDefinedField4sList GetCustomerUserDefinedField4sList(OblaVo.Filters.Conditions.Condition searchCondition)
        {
            // The condition goes in a DefaultCriteria; RegisterToChannel runs on the as-cast
            // result, so the session must return this list type.
            CustomerUserDefinedField4sList retValue = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(CustomerUserDefinedField4sList))) as CustomerUserDefinedField4sList;
			retValue.RegisterToChannel("CustomerUserDefinedField4");
			return retValue;
		}


		#endregion


        /// <summary>
        /// Only creates a new item with an ID from Session2.NewID; it does not add the item to this
        /// list.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return CustomerUserDefinedField4.NewCustomerUserDefinedField4();
        }
		#region Data Access
        protected override FieldCollection GetSelectFields()
        {
            return CustomerUserDefinedField4.GetSelectProperties();
        }

		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
            return CustomerUserDefinedField4.GetCustomerUserDefinedField4(reader);
		}

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // The list comes back already registered on the channel, because it is built by the
            // same factory.
            return CustomerUserDefinedField4sList.NewCustomerUserDefinedField4sList();
        }

        protected override string GetFetchContext()
        {
            return "CustomerUserDefinedField4";
        }
		#endregion

        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Loads the children whose parent ID path equals parentItem.ID.
            return CustomerUserDefinedField4sList.GetCustomerUserDefinedField4sList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // -1 stands for no parent: parentID -1 gives "parent path IS NULL", while parentID 7
            // gives "parent path = 7".
            if (parentID == -1)
            {
                return CustomerUserDefinedField4sList.GetCustomerUserDefinedField4sList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
            }
            else
            {
                return CustomerUserDefinedField4sList.GetCustomerUserDefinedField4sList(new SimpleCondition(GetParentIDPath(), "=", parentID));
            }
        }
	}
}
