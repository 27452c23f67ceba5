/*
 * Holds the user-account entries of one static role as a child collection. Entries added through
 * Add, including each AddNewUserAccount overload, are skipped when an equal entry is already
 * present. New entries start blank or are filled from a selected person or another entry, with the
 * parent role's ID set on each. Instances come only from the internal factory methods: one returns
 * an empty collection, and the other fills it by calling Fetch with the parent role. Lookups match
 * entries either by Equals or by their ID.
 */
using System;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Common;


namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	/// Collection of the user accounts that belong to a static role.
	/// </summary>
	[Serializable()]
    public class StaticRoleUserAccountCollection : BacchusBusinessCollectionBase
	{

        public new StaticRoleUserAccount this[int index]
        {
            // The as cast yields null, not an exception, when the stored object is not a
            // StaticRoleUserAccount.
            get { return List[index] as StaticRoleUserAccount; }
        }

        public void Add(StaticRoleUserAccount item)
        {
            if (!Contains(item))
                List.Add(item);
        }

        public StaticRoleUserAccount AddNewUserAccount()
        {
            StaticRoleUserAccount item = StaticRoleUserAccount.NewStaticRoleUserAccount();
            Add(item);
            return item;

        }

        public StaticRoleUserAccount AddNewUserAccount(int parentStaticRoleID, ROPerson selectedPerson)
        {
            // The guard compares the person's ID with each entry's ID, not with MemberPersonID; a
            // match returns null and nothing is added.
            if (Contains(selectedPerson.ID))
                return null;
            

            StaticRoleUserAccount item = StaticRoleUserAccount.NewStaticRoleUserAccount();

            item.MemberPersonID = selectedPerson.ID;
            item.ParentStaticRoleID = parentStaticRoleID;
            
            item.FullName = selectedPerson.FullName;
            item.DeptPath = selectedPerson.DepartmentDescription;
            
            // Add runs its own Equals check as well, so a freshly built entry is stored only if no
            // equal entry exists.
            Add(item);
            return item;

        }

        public StaticRoleUserAccount AddNewUserAccount(int parentStaticRoleID, StaticRoleUserAccount selectedPerson)
        {
            // Same as the overload above, but FullName and DeptPath come from an existing entry
            // instead of a person record.
            if (Contains(selectedPerson.ID))
                return null;


            StaticRoleUserAccount item = StaticRoleUserAccount.NewStaticRoleUserAccount();

            item.MemberPersonID = selectedPerson.ID;
            item.ParentStaticRoleID = parentStaticRoleID;

            item.FullName = selectedPerson.FullName;
            item.DeptPath = selectedPerson.DeptPath;

            Add(item);
            return item;

        }


        public void Remove(StaticRoleUserAccount item)
        {
            if (Contains(item))
            {
                List.Remove(item);
            }
        }

        public void Remove(int ID)
        {
            // Only the first entry with the matching ID is removed, and returning at once keeps
            // the foreach from stepping on after the list has changed.
            foreach (StaticRoleUserAccount item in this)
            {
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    return;
                }
            }
        }

        public bool Contains(StaticRoleUserAccount item)
        {
            foreach (StaticRoleUserAccount a in this)
                if (a.Equals(item))
                    return true;

            return false;
        }

        public bool Contains(int ID)
        {
            foreach (StaticRoleUserAccount p in this)
                if (p.ID.Equals(ID))
                    return true;

            return false;
        }

        public bool ContainsDeleted(StaticRoleUserAccount item)
        {
            // This searches the inherited deletedList, not the live list, so an entry can be found
            // here after it is gone from the live list.
            foreach (StaticRoleUserAccount a in deletedList)
                if (a.Equals(item))
                    return true;

            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (StaticRoleUserAccount a in deletedList)
                if (a.ID.Equals(ID))
                    return true;

            return false;
        }

        /// <summary>
        /// The constructor is private, so the factory methods are the only way to build a
        /// collection; MarkAsChild marks it as a child object.
        /// </summary>
        private StaticRoleUserAccountCollection()
        {
            /* require use of factory methods */
            AllowSort = true;
            AllowFind = true;

            MarkAsChild();
        }

        #region Factory Methods

        internal static StaticRoleUserAccountCollection NewStaticRoleUserAccountCollection()
        {
            return new StaticRoleUserAccountCollection();
        }

        internal static StaticRoleUserAccountCollection GetStaticRoleUserAccountCollection(StaticRole parent)
        {
            StaticRoleUserAccountCollection col = new StaticRoleUserAccountCollection();

            // Fetch fills the new collection before it is returned, so callers get it already
            // loaded.
            col.Fetch(parent);

            return col;
        }

        #endregion

        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            //Constructor for Criteria class intended for type checking only on
            //DataPortal.Create.
            public Criteria()
                : base(typeof(StaticRoleUserAccountCollection))
            { }
        }
        #endregion

        protected override void DataPortal_Create(object criteria)
        {
            // The cast throws InvalidCastException if criteria is not this class's Criteria.
            StaticRoleUserAccountCollection.Criteria crit = (StaticRoleUserAccountCollection.Criteria)criteria;


        }

        private void Fetch(StaticRole parent)
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
                    // The stored procedure receives the parent role's ID, and each row read
                    // becomes one entry.
                    using (SafeDataReader reader = new SafeDataReader(
                        helper.ExecuteReader(connection, "SelectUserAccountByStaticRolePK", parent.ID)))
                {
                
                    // Rows go straight into List, so the duplicate check in Add does not run while
                    // loading.
                    while (reader.Read())
                        this.List.Add(StaticRoleUserAccount.GetStaticRoleUserAccount(reader));

                   
                }
            }
            finally
            {
                // The finally block closes the connection even if reading a row throws.
                connection.Close();
            }
            }
        }


    }
}
