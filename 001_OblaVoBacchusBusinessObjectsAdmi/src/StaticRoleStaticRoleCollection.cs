/*
 * Holds the static-role links belonging to one StaticRole as a strongly typed child collection.
 * Add refuses items already present by Equals, while Remove and the Contains checks scan the list
 * one item at a time; ContainsDeleted looks in the base deletedList instead. Fetch fills the
 * collection from the SelectStaticRoleByMemberStaticRoleID procedure keyed on the parent's ID, and
 * the AddNew helpers build links that copy name and description from a source role.
 */
using System;
using System.Data;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using GotDotNet.ApplicationBlocks.Data;


namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	[Serializable]
	public class StaticRoleStaticRoleCollection : BacchusBusinessCollectionBase
	{
        public StaticRoleStaticRole this[int index]
        // overriden item property be strongly typed
        {
            get
            {
                // The as-cast returns null for an element of another type; an index out of range
                // still throws from List.
                return List[index] as StaticRoleStaticRole;
            }
        }

        public void Add(StaticRoleStaticRole item)
        // this is a custom add where we check for dups
        // also a strongly typed parameter
        {
            // A duplicate by Equals is silently ignored, so Add has no error path; the check is a
            // linear scan.
            if (!Contains(item))
            {
                List.Add(item);
            }
        }

        public StaticRoleStaticRole AddNewStaticRole()
        // we also need an AddNew type method to allow us to create new children returns the new child
        {
            StaticRoleStaticRole child = StaticRoleStaticRole.NewStaticRole();
            Add(child);
            return child;
        }

        public void Remove(StaticRoleStaticRole item)
        // and a custom remove that is also strongly typed
        {
            // Removing an item that is not present does nothing.
            if (Contains(item))
            {
                List.Remove(item);
            }
        }

        public void Remove(int ID)
        {
            // removes specific item by ID
            foreach (StaticRoleStaticRole item in List)
            {
                // Returns right after the first match, so the foreach never continues over the
                // list it just changed; an unknown ID does nothing.
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    return;
                }
            }
        }

        public bool Contains(StaticRoleStaticRole item)
        {
            //Look for specific item and return bool
            foreach (StaticRoleStaticRole member in List)
            {
                if (member.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(int ID)
        {
            //Look for specific item and return bool
            foreach (StaticRoleStaticRole member in List)
            {
                if (member.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Searches deletedList, the base collection's list of removed children, so an item taken
        /// out with Remove can still be found here.
        /// </summary>
        public bool ContainsDeleted(StaticRoleStaticRole item)
        {
            //Look for specific item and return bool
            foreach (StaticRoleStaticRole member in deletedList)
            {
                if (member.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            //Look for specific item and return bool
            foreach (StaticRoleStaticRole member in deletedList)
            {
                if (member.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        #region factory methods

        /// <summary>
        /// Sorting and finding are switched on, and the collection is marked as a child so it is
        /// saved with its parent.
        /// </summary>
        private StaticRoleStaticRoleCollection()
        {
            //must use factory methods
            AllowSort = true;
            AllowFind = true;

            MarkAsChild();
        }
        internal static StaticRoleStaticRoleCollection NewStaticRoleStaticRoleCollection()
        {
            return new StaticRoleStaticRoleCollection();
        }

        internal static StaticRoleStaticRoleCollection GetStaticRoleStaticRoleCollection(StaticRole parent)
        {
            StaticRoleStaticRoleCollection child = new StaticRoleStaticRoleCollection();
            // Filled from the database at once, so the caller gets a loaded collection.
            child.Fetch(parent);
            return child;
        }

        /// <summary>
        /// The new link's ParentStaticRoleID is the given role's ID and its ContainedStaticRoleID
        /// is the argument; for role 7 and argument 3 that gives parent 7, contained 3. On insert
        /// the contained value is replaced by the owning parent's ID.
        /// </summary>
        public StaticRoleStaticRole AddNewStaticRoleStaticRole(int containedStaticRoleID, ROStaticRole role)
        {
            StaticRoleStaticRole ssr = StaticRoleStaticRole.NewStaticRole();
            ssr.Name = role.Name;
            ssr.ContainedStaticRoleID = containedStaticRoleID;
            ssr.ParentStaticRoleID = role.ID;
            ssr.Description = role.Description;
            Add(ssr);
            return ssr;
        }
        /// <summary>
        /// Same as above with a StaticRoleStaticRole as source, so the source link's own ID, not
        /// its ParentStaticRoleID, becomes the new ParentStaticRoleID.
        /// </summary>
        public StaticRoleStaticRole AddNewStaticRoleStaticRole(int containedStaticRoleID, StaticRoleStaticRole role)
        {
            StaticRoleStaticRole ssr = StaticRoleStaticRole.NewStaticRole();
            ssr.Name = role.Name;
            ssr.ContainedStaticRoleID = containedStaticRoleID;
            ssr.ParentStaticRoleID = role.ID;
            ssr.Description = role.Description;
            Add(ssr);
            return ssr;
        }
        #endregion
        #region Data Access

        #region criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public Criteria()
                : base(typeof(StaticRoleStaticRoleCollection))
            {
            }
        }

        #endregion

        #region implementation code

        protected override void DataPortal_Create(object criteria)
        {
            // Only the cast runs; an argument that is not this Criteria throws
            // InvalidCastException.
            Criteria myCriteria = (Criteria)criteria;
            //DO NOTHING
        }

        private void Fetch(StaticRole parent)
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                // The finally closes the connection even if the query or a row load throws.
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
                    using (SafeDataReader reader = new SafeDataReader(
                        helper.ExecuteReader(cn, "SelectStaticRoleByMemberStaticRoleID",
                                             parent.ID)))
                    {
                        // Rows go straight into List, bypassing the duplicate check in Add; each
                        // row becomes one link via GetStaticRole.
                        while (reader.Read())
                            List.Add(StaticRoleStaticRole.GetStaticRole(reader));
                    }
                }
                finally
                {
                    cn.Close();
                }
            }
        }
        #endregion
        #endregion
    }
}
