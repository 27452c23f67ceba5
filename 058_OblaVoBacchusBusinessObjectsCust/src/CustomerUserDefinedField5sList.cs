/*
 * Editable list of CustomerUserDefinedField5 items, each tied to a parent through a parent ID
 * path. Static factories build an empty list or load one from the session by a search condition,
 * and each registers its list on the "CustomerUserDefinedField5" channel. The data-access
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
	public class CustomerUserDefinedField5sList
		: ManagedListBase
	{
		#region Constructors

		private CustomerUserDefinedField5sList()
		{ /* require use of factory method */ }

		#endregion

		#region Indexer

		/// <summary>
		/// Returns null rather than throwing when the entry is of another type.
		/// </summary>
		public CustomerUserDefinedField5 this[int index]
		{
			get { return List[index] as CustomerUserDefinedField5; }
		}

		/// <summary>
		/// Typed wrapper over the base Add; Remove and Contains below wrap the base in the same
		/// way.
		/// </summary>
		public void Add(CustomerUserDefinedField5 user5)
        {
            base.Add(user5);
        }

        public void Remove(CustomerUserDefinedField5 user5)
        {
            base.Remove(user5);
        }

		#endregion

		#region Methods

        public bool Contains(CustomerUserDefinedField5 item)
        {
            return base.Contains(item);
        }
		#endregion

		#region Factory Methods

		public static CustomerUserDefinedField5sList NewCustomerUserDefinedField5sList()
		{
			CustomerUserDefinedField5sList retValue = new CustomerUserDefinedField5sList();
			retValue.RegisterToChannel("CustomerUserDefinedField5");
			return retValue;
		}
        public static CustomerUserDefinedField5sList GetCustomerUserDefinedField5sList()
        {
            // Passes a null condition through the one-argument overload, so both loaders share one
            // path.
            return GetCustomerUserDefinedField5sList((Condition)null);
        }

        /// <summary>
        /// Return a collection of CustomerUserDefinedField5 items.  The collection will contain only entries matching the specified
        /// search criteria
        /// </summary>
        public static CustomerUserDefinedField5sList GetCustomerUserDefinedField5sList(OblaVo.Filters.Conditions.Condition searchCondition)
        {
            // The condition goes in a DefaultCriteria; RegisterToChannel runs on the as-cast
            // result, so the session must return this list type.
            CustomerUserDefinedField5sList retValue = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(CustomerUserDefinedField5sList))) as CustomerUserDefinedField5sList;
			retValue.RegisterToChannel("CustomerUserDefinedField5");
			return retValue;
		}


		#endregion


        /// <summary>
        /// Only creates a new item with an ID from Session2.NewID; it does not add the item to this
        /// list.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return CustomerUserDefinedField5.NewCustomerUserDefinedField5();
        }
		#region Data Access
        protected override FieldCollection GetSelectFields()
        {
            return CustomerUserDefinedField5.GetSelectProperties();
        }

		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
            return CustomerUserDefinedField5.GetCustomerUserDefinedField5(reader);
		}

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // The list comes back already registered on the channel, because it is built by the
            // same factory.
            return CustomerUserDefinedField5sList.NewCustomerUserDefinedField5sList();
        }

        protected override string GetFetchContext()
        {
            return "CustomerUserDefinedField5";
        }
		#endregion

        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Loads the children whose parent ID path equals parentItem.ID.
            return CustomerUserDefinedField5sList.GetCustomerUserDefinedField5sList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // -1 stands for no parent: parentID -1 gives "parent path IS NULL", while parentID 7
            // gives "parent path = 7".
            if (parentID == -1)
            {
                return CustomerUserDefinedField5sList.GetCustomerUserDefinedField5sList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
            }
            else
            {
                return CustomerUserDefinedField5sList.GetCustomerUserDefinedField5sList(new SimpleCondition(GetParentIDPath(), "=", parentID));
            }
        }
	}
}
