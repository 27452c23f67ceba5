#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using CSLA;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

using Observer;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    /// <summary>
    /// SuppliersList business collection
    /// </summary>
    [ItemType(typeof (Supplier))]	
    [Serializable()]
	public class SuppliersList : ManagedListBase
	{
		#region Factory Methods
        /// <summary>
        /// Private constructor for creating new <see cref="SuppliersList"/>
        /// </summary>
		private SuppliersList()
		{
		}

        /// <summary>
        /// Indexer
        /// </summary>
        public new Supplier this[int index]
        {
            get
            {
                return List[index] as Supplier;
            }
        }

        /// <summary>
        /// Adds <see cref="Supplier"/> object in the collection
        /// </summary>
        public void Add(Supplier item)
        {
            base.Add(item);
        }

        /// <summary>
        /// Removes <see cref="Supplier"/> object from the collection
        /// </summary>
        public void Remove(Supplier item)
        {
            base.Remove(item);
        }

        /// <summary>
        /// Determines whether given  <see cref="Supplier"/> object is in the collection
        /// </summary>
        public bool Contains(Supplier item)
        {
            return base.Contains(item);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SuppliersList"/>
        /// </summary>
        public static SuppliersList NewSuppliersList()
        {
            SuppliersList list = new SuppliersList();
            // The list subscribes to the "Supplier" channel so OnNotification receives supplier
            // updates.
            list.RegisterToChannel("Supplier");
            return list;
        }

        /// <summary>
        /// Factory method to fetch instance of SuppliersList
        /// </summary>
        public static SuppliersList GetSuppliersList()
        {
            return GetSuppliersList(null);
        }

        /// <summary>
        /// Factory method to fetch instance of SuppliersList
        /// </summary>
        public static SuppliersList GetSuppliersList(Condition condition)
        {
            SuppliersList list = Session2.Instance().GetList(new DefaultCriteria(condition, typeof(SuppliersList))) as SuppliersList;
            // If the session returns something other than a SuppliersList, the "as" cast gives
            // null and this call throws.
            list.RegisterToChannel("Supplier");
            return list;
        }

        /// <summary>
        /// Non-Blocking factory method to fetch instance of SuppliersList
        /// </summary>
        public static void PageSuppliersList(Condition condition, ListPagedCallback listPaged, object state)
        {
            Session2.Instance().PageList(new DefaultCriteria(condition, typeof(SuppliersList)), listPaged, state);
        }

		///<summary>
		/// Reset the collection if an item has become invisible  
		///</summary>
		protected override void OnNotification(EventBase evt)
        {
			// Only events named "EndUpdate" are handled. The cast to SimpleEvent is unchecked, so
			// any other event type throws on the next line.
			SimpleEvent simpleEvt = evt as SimpleEvent;

            if (simpleEvt.Name == "EndUpdate")
			{
				Supplier supplier = simpleEvt.Value as Supplier;
				// A supplier is removed only when the list was fetched with a visibility
				// condition. Lists fetched without one keep suppliers that became invisible.
				if (supplier.IsVisible == false &&
                    _onlyShowVisible && Contains(supplier) == true)
				{
					Remove(supplier);
				}
			}
        }

        /// <summary>
        /// ADO.NET implementation of the framework provided DataPortal fetch method
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            DefaultCriteria parent = criteria as DefaultCriteria;

            // The flags are read only when the search condition is one simple condition. With
            // compound conditions both flags keep their previous values.
            SimpleCondition simple = parent.SearchCondition as SimpleCondition;
            if (simple != null)
            {
                _onlyShowVisible = ContainsVisibleCondition(simple,
                    "Supplier");
                // Check if calculated field needs to be loaded
                _disableLoadCalculatedField =
                    (simple.FieldName == "DisableLoadCalculatedField" &&
                    (bool)simple.Values[0] == true);
            }
            // When calculated fields are disabled, the marker condition is replaced by an empty
            // Condition. The database never sees "DisableLoadCalculatedField" as a field name, and
            // all suppliers are fetched.
            criteria = _disableLoadCalculatedField ? new DefaultCriteria(new Condition(), typeof(SuppliersList)) : criteria;

            base.DataPortal_Fetch(criteria);
        }

        /// <summary>
        /// Copy contents of specified collection but keep track of the _onlyShowVisible flag
        /// </summary>
        public override void ApplyList(RootCollectionBase collection)
        {
            SuppliersList Suppliers = collection as SuppliersList;
            if (Suppliers != null)
            {
                // The visibility flag is copied before the base copy, so notifications after the
                // copy use the source list's filtering.
                _onlyShowVisible = Suppliers._onlyShowVisible;
            }
            base.ApplyList(collection);
        }

        /// <summary>
        /// Create a new instance of <see cref="Supplier"/>.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            // The new supplier is not added to this list. The caller has to add it.
            return Supplier.NewSupplier();
        }

        /// <summary>
        /// Overriden FetchSelectFields
        /// </summary>
        protected override FieldCollection GetSelectFields()
        {
           return Supplier.GetSelectProperties();
        }		

        /// <summary>
        /// Allows derived classes to create the strongly typed object.
        /// </summary>
        protected override BacchusBusinessBase2 PopulateObject(CSLA.Data.SafeDataReader reader)
        {
            // The flag is passed through so the rows are loaded without calculated fields when
            // that was requested.
            return Supplier.GetSupplier(reader, _disableLoadCalculatedField);
        }

        /// <summary>
        /// Creates an instance of the list type used by the collection.
        /// </summary>
        protected override BacchusRootCollectionBase2 GetNewList()
        {
			// Create an instance
            SuppliersList collection =
                NewSuppliersList();

            // Copy over any information required that it hasn't overloaded
            collection._onlyShowVisible = this._onlyShowVisible;

            // Return the object
			return collection;
        }

        /// <summary>
        /// Returns a singular string representing the context of the current list type
        /// </summary>
        protected override string GetFetchContext()
        {
            return "Supplier";
        }

        /// <summary>
        /// Check whether the current user has view permission on the <see cref="SuppliersList"/>.
        /// </summary>
        protected override bool CanViewList()
        {
            return HasStaticPermission(SecurableCommandID.View_Suppliers);
        }

        /// <summary>
        /// Narrows the fetch to suppliers that the user, or anyone they stand in for, can view. The
        /// result is fetchCondition AND (any matching role path). Example: 2 deputors plus the user
        /// is 3 people; with 3 role IDs present that gives 3 × 3 = 9 OR'ed branches.
        /// </summary>
        protected override OblaVo.Filters.Conditions.Condition ReplaceViewCondition(OblaVo.Filters.Conditions.Condition fetchCondition,
            int userID)
        {
            // A null fetchCondition leaves only the permission disjunction.
            Conjunction topLevel = new Conjunction();
            // Append fetchCondition to topLevel

            if (fetchCondition != null)
            {
                topLevel.Add(fetchCondition);
            }
            // If no role ID matches, this disjunction stays empty. How an empty OR is evaluated
            // depends on the query builder.
            Disjunction secondLevelSet = new Disjunction();

            // Find all the people whom you are deputing for, who have this permission,
            // plus yourself
            int[] deputoryPersonIDs =
                SecurityClient.GetInstance().GetActiveDeputorIDs(
                IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.View_Suppliers,
                IdentityUtils.GetCurrentUserID());

            // See which roles we have permission to view suppliers
            int[] rolesWithPermission =
                SecurityClient.GetInstance().GetDynamicRolesWithPermission(
                IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.View_Suppliers);

            // Switch the array to a List so it can be added to
            List<int> newRoleArray = new List<int>(rolesWithPermission);

            // The user's own ID is appended after the deputors. Duplicate IDs are not removed, so
            // they add repeated branches.
            List<int> newPeopleArray = new List<int>(deputoryPersonIDs);

            // add your own ID to the end of the list
            newPeopleArray.Add(userID);

            // step over the array and check for permission to view the following
            for (int i = 0; i < newPeopleArray.Count; i++)
            {
                // Provider
                if (newRoleArray.Contains((int)DynamicRoleID.Suppliers_Provider))
                {
                    AddMatch(ref secondLevelSet, newPeopleArray[i], "Supplier.CreatedByPersonID");
                }
                // Account Manager
                if (newRoleArray.Contains((int)DynamicRoleID.Suppliers_AccountManager))
                {
                    AddMatch(ref secondLevelSet, newPeopleArray[i], "Supplier.AccountManagerID");
                }
                // Note Recorder
                if (newRoleArray.Contains((int)DynamicRoleID.Suppliers_NoteRecorder))
                {

                    AddMatch(ref secondLevelSet, newPeopleArray[i], "Supplier.SupplierNote.CreatedByPersonID");
                }

            }
            topLevel.Add(secondLevelSet);
            return topLevel;
        }

        //This method forms the subexpression linked by OR to see if the current user ID is somewhere in the access path
        private static void AddMatch(ref Disjunction condition, int userID, string metadataFieldName)
        {

            // AnyBranchMatches lets a multi-valued path, such as any one of the supplier notes,
            // satisfy the match.
            SimpleCondition simpleCondition = new SimpleCondition(metadataFieldName, Operator.AnyBranchMatches,userID);
            condition.Add(simpleCondition);
        }

        /// <summary>
        /// Fetch the children of the parent item specified
        /// </summary>
        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Children are the suppliers whose parent-ID path equals the parent item's ID.
            return GetSuppliersList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }
		
		/// <summary>
		/// Returns the sub-items of the specified parentID
		/// </summary>
		/// <param name="parentID">The ID of the element to find sub-items for</param>
		/// <returns></returns>
		protected override ManagedListBase DoFetchChildren(int parentID)
		{
            // A parentID of -1 asks for the top-level suppliers, not for children of an item with
            // ID -1.
            if (parentID == -1)
            {
                return GetSuppliersList(
                    new SimpleCondition(GetParentIDPath(),
                        Operator.ItemIsTopLevel));
            }
            else
            {
                return GetSuppliersList(
                    new SimpleCondition(GetParentIDPath(), "=", parentID));
            }
		}
        
        /// <summary>
        /// This is set during fetch and copied by ApplyList and GetNewList, so that derived lists
        /// filter the same way.
        /// </summary>
        private bool _onlyShowVisible = false;
        private bool _disableLoadCalculatedField = false;
        #endregion
    }
}
