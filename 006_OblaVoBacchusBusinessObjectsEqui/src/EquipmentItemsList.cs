/*
 * Holds a searchable root collection of EquipmentItem objects on BacchusRootCollectionBase2. Lists
 * are fetched whole through Session2.GetList, or in pages through PageList with a callback.
 * ApplyList copies a fetched list into this one between BeginUpdate and EndUpdate. Viewing needs
 * the ViewEquipmentItems permission. ReplaceViewCondition adds a row-level filter: the caller's
 * condition is ANDed with an OR of ownership matches. Those matches are built from the user, the
 * user's active deputors and the dynamic roles that carry that permission.
 */
using System;
using System.Collections.Generic;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    /// <summary>
    /// Business class representing a searchable collection of equipment item business objects.
    /// </summary>
    [Serializable()]
    [ItemType(typeof(EquipmentItem))]
    public class EquipmentItemsList : BacchusRootCollectionBase2
    {
        #region Properties

        /// <summary>
        /// Indexer to get a particular item as a business object.
        /// </summary>
        public new EquipmentItem this[int index]
        {
            get
            {
                // An element of another type reads as null instead of throwing.
                return this.List[index] as EquipmentItem;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to add a EquipmentItem business object to the collection.
        /// </summary>
        /// <param name="item">EquipmentItem business object to be added</param>
        public void Add(EquipmentItem item)
        {
            // Items already in the list are skipped, so adding the same item twice leaves one
            // entry.
            if (!this.Contains(item))
                List.Add(item);
        }

        public bool Contains(int ID)
        {
            // Scans the list in order by ID and returns false on an empty list.
            foreach (EquipmentItem item in this.List)
            {
                if (item.ID.Equals(ID)) return true;
            }
            return false;
        }

        #endregion

        #region Factory Methods

        private EquipmentItemsList()
        {
            /* Force use of factory methods */
        }

        public static EquipmentItemsList NewEquipmentItemsList()
        {
            EquipmentItemsList list = new EquipmentItemsList();
            list.RegisterToChannel(typeof(EquipmentItem).Name);
            return list;
        }

        /// <summary>
        /// Returns all equipment items.
        /// </summary>
        /// <returns>EquipmentItemsList collection.</returns>
        public static EquipmentItemsList GetEquipmentItemsList(Condition condition)
        {
            EquipmentItemsList list = Session2.Instance().GetList(new DefaultCriteria(condition, typeof(EquipmentItemsList))) as EquipmentItemsList;
            list.RegisterToChannel(typeof(EquipmentItem).Name);
            return list;
        }

        public static void PageEquipmentItemsList(Condition condition, ListPagedCallback listPaged, object state)
        {
            // Results arrive through listPaged, with state passed along. Nothing is returned, and
            // no RegisterToChannel call is made here.
            Session2.Instance().PageList(new DefaultCriteria(condition, typeof(EquipmentItemsList)), listPaged, state);
        }

        #endregion

        #region Base Overrides

        protected override FieldCollection GetSelectFields()
        {
            // Columns come from EquipmentItemBase, while rows are built by EquipmentItem.
            return EquipmentItemBase.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader pReader)
        {
            return EquipmentItem.GetEquipmentItem(pReader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewEquipmentItemsList();
        }

        protected override string GetFetchContext()
        {
            return typeof(EquipmentItem).Name;
        }

        public override void ApplyList(RootCollectionBase collection)
        {
            // A null argument also fails this is-test and throws ArgumentException.
            if (!(collection is EquipmentItemsList))
                throw new ArgumentException("collection");

            EquipmentItemsList list = collection as EquipmentItemsList;
            try
            {
                base.BeginUpdate();

                // Copying through Add drops any items already held here.
                foreach (EquipmentItem ei in list)
                {
                    Add(ei);
                }

                base.EndUpdate();
                OnDataLoaded(EventArgs.Empty);
            }
            finally
            {
                // The incoming list is disposed whether or not the copy finished.
                list.Dispose();
            }
        }


        protected override bool CanViewList()
        {
            return HasStaticPermission(SecurableCommandID.ViewEquipmentItems);
        }

        protected override Condition ReplaceViewCondition(Condition fetchCondition, int userID)
        {
            // Example: take fetch condition F, deputors [7], userID 3 and the restricting roles
            // Creator and NoteAuthor. The result is F AND (CreatedByPersonID = 7 OR note-author
            // path = 7 OR CreatedByPersonID = 3 OR note-author path = 3).
            Conjunction cFinalCondition = new Conjunction();
            // A null fetch condition leaves only the ownership part.
            if (fetchCondition != null)
                cFinalCondition.Add(fetchCondition);

            Disjunction ownershipCondition = new Disjunction();

            // Deputors and roles are looked up for the identity's current user, while userID comes
            // from the caller and is added alongside them.
            int[] deputorIDs = SecurityClient.GetInstance().GetActiveDeputorIDs(IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.ViewEquipmentItems, IdentityUtils.GetCurrentUserID());
            int[] restrictingRoleIDs = SecurityClient.GetInstance().GetDynamicRolesWithPermission(IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.ViewEquipmentItems);

            List<int> lRestrictingRoleIDs = new List<int>(restrictingRoleIDs);

            //roll into 1 set
            List<int> lDeputorAndUserID = new List<int>(deputorIDs);
            lDeputorAndUserID.Add(userID);

            // Each ID gets one equality test for each restricting role present, so the OR grows as
            // the number of IDs times the number of matching roles.
            for (int i = 0; i < lDeputorAndUserID.Count; i++)
            {
                int deputorID = lDeputorAndUserID[i];

                // The role checks do not depend on the loop ID. If none of the listed roles is
                // present, the disjunction stays empty.
                if (lRestrictingRoleIDs.Contains((int)RoleType.EquipmentItemResponsiblePerson))
                    AddMatch(ref ownershipCondition, deputorID, "EquipmentItem.OwnerPersonID");

                if (lRestrictingRoleIDs.Contains((int)RoleType.EquipmentItemCreator))
                    AddMatch(ref ownershipCondition, deputorID, "EquipmentItem.CreatedByPersonID");

                if (lRestrictingRoleIDs.Contains((int)RoleType.EquipmentItemNoteAuthor))
                    AddMatch(ref ownershipCondition, deputorID, "EquipmentItem.EquipmentItemNote.CreatedByPersonID");

                if (lRestrictingRoleIDs.Contains((int)RoleType.EquipmentItemAssignee))
                    AddMatch(ref ownershipCondition, deputorID, "EquipmentItem.ActivityDefinition.ActivityItem.OwnerPersonID");

                if (lRestrictingRoleIDs.Contains((int)RoleType.EquipmentItemActivityExecutor))
                    AddMatch(ref ownershipCondition, deputorID, "EquipmentItem.ActivityDefinition.ActivityItem.PerformedByPersonID");

                if (lRestrictingRoleIDs.Contains((int)RoleType.EquipmentRelatedActivityDefinitionResponsible))
                    AddMatch(ref ownershipCondition, deputorID, "EquipmentItem.ActivityDefinition.OwnerPersonID");
            }

            cFinalCondition.Add(ownershipCondition);

            return cFinalCondition;
        }

        private static void AddMatch(ref Disjunction condition, int userID, string metadataFieldName)
        {
            // Tests the given field path for equality with userID and appends the test to the
            // disjunction passed in.
            SimpleCondition matchCondition = new SimpleCondition(metadataFieldName, Operator.Equal, userID);
            condition.Add(matchCondition);
        }

        #endregion
    }
}
