/*
 * Keeps a read-only lookup list of ROGroup items, kept in name order as items are added. The
 * factory methods load the list through the session's GetList, using default criteria or a
 * Condition. They then register the list to the "Group" channel, and the overridden Add and Update
 * are then used to apply Group changes. Fetch runs the SelectGroups stored procedure and passes
 * the reader to the base Fetch, which builds items through PopulateROObject. Add wraps a Group in
 * a new ROGroup, and Update copies a changed Group's values into the item that has the same ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Filters.Conditions;
using Observer;
using Session = OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class GroupLookupList : BacchusLookupCollectionBase
    {
        #region Constructors
        private GroupLookupList()
        {
        }
        #endregion

        #region Business Methods
        public ROGroup this[int index]
        {
            get
            {
                return List[index] as ROGroup;
            }
        }

        /// <summary>
        /// Adds the object to the collection.
        /// </summary>
        /// <param name="group">The <see cref="Group"/> to add</param>
        protected override void Add(BacchusBusinessBase group)
        {
            // The explicit cast throws InvalidCastException if anything other than a Group is
            // passed in.
            ROGroup roObj = ROGroup.NewROGroup((Group)group);

            //Find the point where we need to insert it in the order by name asc
            int insertThatPoint = -1;
            // A linear scan finds the first item whose name sorts after the new one. For example,
            // with "Admin" and "Sales" in the list, "Finance" goes in at index 1. If no item sorts
            // after it, the point stays -1 and the item is appended. Because the test is strictly
            // less than zero, an equal name goes after the existing one.
            for (int i = 0; i < List.Count; i++)
            {
                ROGroup item = List[i] as ROGroup;
                if (roObj.Name.CompareTo(item.Name) < 0)
                {
                    insertThatPoint = i;
                    break;
                }
            }
            // The list is unlocked only for the length of the insert and then locked again.
            Locked = false;
            List.Insert(insertThatPoint == -1 ? List.Count : insertThatPoint, roObj);
            Locked = true;
        }

        protected override void Update(BacchusBusinessBase updatedObject)
        {
            Group user = updatedObject as Group;
            
            // The item is found by ID. A group that is not already in the list (index -1) is
            // ignored, so Update never adds items.
            int index = IndexOf(user.ID);
            if (index > -1)
            {
                ROGroup listItem = ObjectByIndex(index) as ROGroup;
                listItem.ApplyValues(user);
            }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Used to initialise an empty collection.
        /// </summary>
        public static GroupLookupList NewGroupLookupList()
        {
            GroupLookupList lookup = new GroupLookupList();
            // Registering to the "Group" channel lets a new, empty list follow later Group changes
            // just like a fetched one.
            lookup.RegisterToChannel("Group");
            return lookup;
        }

        /// <summary>
        /// Used to load the collection with records from the DB.
        /// </summary>
        public static GroupLookupList GetGroupLookupList()
        {
            // The session returns the loaded list. This is a hard cast, so a result of another
            // type throws here.
            GroupLookupList list = (GroupLookupList)Session.Session2.Instance().GetList(
                new DefaultCriteria(typeof(GroupLookupList)));
            list.RegisterToChannel("Group");
            return list;
        }

        /// <summary>
        /// Used to load the collection with filtered records from the DB.
        /// </summary>
        public static GroupLookupList GetGroupLookupList(Condition condition)
        {
            // The condition is wrapped in DynamicCriteria so that only matching group records are
            // loaded.
            GroupLookupList list = Session.Session2.Instance().GetList(
                new DynamicCriteria(condition, typeof(GroupLookupList))) as GroupLookupList;
            list.RegisterToChannel("Group");
            return list;
        }

        protected override void Fetch(IDbConnection conn)
        {
            // The query runs on the connection the caller supplies, and this method does not open
            // or close it. The reader is closed in the finally block even if the base Fetch
            // throws.
            AdoHelper helper = AdoHelper.CreateHelper(Provider);

            SafeDataReader activeConsultingFirms = new SafeDataReader(helper.ExecuteReader(conn,FetchSprocName));
            try
            {
                Fetch(activeConsultingFirms, true);
            }
            finally
            {
                activeConsultingFirms.Close();
            }
        }
        #endregion

        public override bool IsHierarchical
        {
            get
            {
                return false;
            }
        }

        
        #region Data Access

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return ROGroup.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(CSLA.Data.SafeDataReader reader, bool textBased)
        {
            return ROGroup.GetROGroup(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "Group"; }
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectGroups";
            }
        }

        /// <summary>
        /// Only Group objects produce a reference item. Anything else gives null.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            if (updatedObject is Group)
                return ROGroup.NewROGroup(updatedObject as Group);

            return null;
        }

        #endregion
    }
}
