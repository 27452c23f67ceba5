/*
 * A managed list of Customer objects, fetched through the session with an optional search
 * condition, that registers on the "Customer" channel after creation or fetch. If the fetch
 * condition contains a visibility condition, mOnlyShowVisible is set, and later EndUpdate
 * notifications drop customers that have stopped being visible. That flag is copied into lists
 * built by GetNewList and into this list by ApplyList. ReplaceViewCondition limits fetches to
 * customers tied to the user or the user's deputors, through fields chosen by the user's dynamic
 * roles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CSLA;
using CSLA.Core;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	[Serializable, ItemType(typeof(Customer))]
    public class CustomersList : ManagedListBase
    {
        private CustomersList()
        {}

        /// <summary>
        /// Set only by DataPortal_Fetch, and then carried across by ApplyList and GetNewList.
        /// </summary>
        private bool mOnlyShowVisible;

        public Customer this[int index]
        {
            get { return List[index] as Customer; }
        }

        public void Add(Customer item)
        {
            base.Add(item);
		}

		public void Remove(Customer item)
		{
            base.Remove(item);
		}

		public bool Contains(Customer item)
		{
            return base.Contains(item);
		}
		#region Static
		public static CustomersList NewCustomersList()
        {
            CustomersList customers =  new CustomersList();
         	// Registers on the "Customer" channel so this list receives the notifications handled
         	// in OnNotification.
         	customers.RegisterToChannel("Customer");
			return customers;
        }
        public static CustomersList GetCustomersList()
        {
            // A null condition fetches without a search filter and never sets the visibility flag.
            return GetCustomersList(null);
        }

        public static CustomersList GetCustomersList(Condition condition)
        {
            CustomersList customersList = Session2.Instance().GetList(new DefaultCriteria(condition,typeof(CustomersList))) as CustomersList;
			customersList.RegisterToChannel("Customer");
			return customersList;
        }

        /// <summary>
        /// Returns the Customers in a paged list of CustomerCriteria
        /// </summary>
        public static void PageCustomersList(Condition condition, ListPagedCallback listPaged, object state)
        {
			// Results are handed to listPaged together with state, and no list is registered on
			// the channel here.
			Session2.Instance().PageList(new DefaultCriteria(condition,typeof(CustomersList)), listPaged, state);
        }
        #endregion
        #region Overrides
        protected override void OnNotification(EventBase evt)
        {
            //If we get an end update notification
            //we need to remove any customers from this list
            //that are no longer visible (in situations
            //where we only have visible customers in our list)
            SimpleEvent se = evt as SimpleEvent;
            String name = se.Name;
            // Only EndUpdate is handled. A customer is removed only when the flag is set, the
            // customer is no longer visible and the list still holds it.
            if (name == "EndUpdate")
            {
            	Customer customer = se.Value as Customer;
				if (!customer.IsVisible && mOnlyShowVisible)
				{
					if (Contains(customer))
					{
						Remove(customer);
					}
				}
            }
        }

		#region DataAccess
		
        protected override void DataPortal_Fetch(object criteria)
        {
            DefaultCriteria c = (DefaultCriteria)criteria;
			
            // The flag can only be switched on here and is never cleared, so it stays false unless
            // the condition contains a visibility condition on "Customer".
            if (c.SearchCondition != null)
            {
				if (ContainsVisibleCondition(c.SearchCondition, "Customer"))
				{
					mOnlyShowVisible = true;
                }
            }
            base.DataPortal_Fetch(criteria);
        }
		
		
		public override void ApplyList(RootCollectionBase collection)
		{
			// Copies the flag before the base applies the other collection, so the filtering
			// survives when this list takes over another list's contents.
			if (collection is CustomersList)
			{
				CustomersList c = collection as CustomersList;
				this.mOnlyShowVisible = c.mOnlyShowVisible;
			}
			
			base.ApplyList(collection);
		}

		#endregion
		
        public override ManagedListItemBase AddNew()
		{
			// Returns a new customer without adding it to this list.
			return Customer.NewCustomer();
		}
        protected override FieldCollection GetSelectFields()
        {
        	return Customer.GetSelectProperties();
        }
        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return Customer.GetCustomer(reader);
        }
        protected override BacchusRootCollectionBase2 GetNewList()
		{
			CustomersList list = NewCustomersList();
			// Lists built by the base keep this list's visibility filtering.
			list.mOnlyShowVisible = this.mOnlyShowVisible;
			
			return list;
        }
		protected override string GetFetchContext()
		{
			return  "Customer";
		}
		
        /// <summary>
        /// Returns true if the current user has permissions
        /// to view the list
        /// </summary>
        protected override bool CanViewList()
        {
			return HasStaticPermission( SecurableCommandID.ViewCustomerList );
		}


        #endregion
        /// <summary>
        /// Filters the objects based on the creator/allocated to
        /// </summary>
        protected override Condition ReplaceViewCondition(Condition fetchCondition, int userID)
        {
            
            // The caller's condition is ANDed with an OR of field matches. For example, with
            // condition C, user 5, deputor 8 and roles containing 26 and 27, the result is C AND
            // (CreatedByPersonID=5 OR AccountManagerID=5 OR CreatedByPersonID=8 OR
            // AccountManagerID=8).
            Conjunction conjunction = new Conjunction();
            if (fetchCondition != null)
            {
                conjunction.Add(fetchCondition);
            }

            Disjunction disjunction = new Disjunction();
            int[] personsIDs = SecurityClient.GetInstance().GetActiveDeputorIDs(
	            IdentityUtils.GetCurrentUserSessionID(),
	            SecurableCommandID.ViewCustomerList , 
	            IdentityUtils.GetCurrentUserID());

            int[] roleActs = SecurityClient.GetInstance().GetDynamicRolesWithPermission(IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.ViewCustomerList);

            List<int> roleActsList = new List<int>(roleActs);
            List<int> personsIDList = new List<int>(personsIDs);
            // The user's own ID is appended after the deputor IDs, so the user always gets matches
            // alongside those deputors.
            personsIDList.Add(userID);

            for (int i = 0; i < personsIDList.Count; i++)
            {
                // Each of the role values 26, 27 and 33 adds a match on its own customer field for
                // every person in the list.
                if (roleActsList.Contains(26))
                {
                    AddMatch(ref disjunction, personsIDList[i], "Customer.CreatedByPersonID");
                }

				if (roleActsList.Contains(27))
				{
                    AddMatch(ref disjunction, personsIDList[i], "Customer.AccountManagerID");
				}

				if (roleActsList.Contains(33))
				{
					AddMatch(ref disjunction, personsIDList[i], "Customer.CustomerNote.CreatedByPersonID");
				}

            }
			
            conjunction.Add(disjunction);
            return conjunction;
        }

        private static void AddMatch(ref Disjunction condition, int userID, string metadataFieldName)
        {
            SimpleCondition simpleCondition = new SimpleCondition(metadataFieldName, "=", userID);
            condition.Add(simpleCondition);
        }

        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Fetches the customers whose parent ID path equals the given item's ID.
            return GetCustomersList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
        	// A parent ID of -1 selects customers with no parent (parent path is null). Any other
        	// value, such as 7, matches that parent exactly.
        	if (parentID == -1)
				return GetCustomersList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
        	return GetCustomersList(new SimpleCondition(GetParentIDPath(), "=", parentID));
        }


    }
}
