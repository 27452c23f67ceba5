using System;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Traceability;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    /// <summary>
    /// A 'BacchusBusinessCollectionBase' type of object, which contains one simple list of <see cref="UserStaticRole"/> objects.
    /// </summary>
    [Serializable()]
    public class UserStaticRoleCollection : BacchusBusinessCollectionBase
    {
        #region Business Methods

        #region Collection Business Methods
        #region Indexer
        /// <summary/>
        public new UserStaticRole this[int index]
        {
            // Items not of type UserStaticRole come back as null.
            get { return this.List[index] as UserStaticRole; }
        }
        #endregion
        #region Add, Remove, Contains, etc.
        /// <summary>
        /// Helper method to add an item to the collection if it doesn't already exist.
        /// </summary>
        public new void Add(UserStaticRole item)
        {
            // Duplicates are judged by UserStaticRole.Equals, that is the same person and role
            // pair.
            if (!this.Contains(item))
            {
                this.List.Add(item);
            }
        }
        /// <summary>
        /// Add a new UserStaticRole to the list.
        /// </summary>
        /// <returns>New UserStaticRole object.</returns>
        public UserStaticRole AddNewUserStaticRole()
        {
            UserStaticRole item = UserStaticRole.NewUserStaticRole();
            // A new role starts with person and role both at -1, so a second one added before
            // either field is set compares equal to the first and is not added, although it is
            // still returned.
            this.Add(item);
            return item;
        }
        /// <summary>
        /// Helper method to remove an item from the collection.
        /// </summary>
        public new void Remove(UserStaticRole item)
        {
            // Removal is by equality, so any element with the same person and role pair is the one
            // removed.
            if (this.Contains(item))
                this.List.Remove(item);
        }
        /// <summary>
        /// Helper method to remove an item from the collection.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (UserStaticRole item in this.List)
            {
                if (item.ID.Equals(ID))
                {
                    // Breaking straight after the removal avoids continuing to enumerate a list
                    // that has just been changed.
                    this.Remove(item);
                    break;
                }
            }
        }

        /// <summary>
        /// Helper method to check if a specified item still exists in the collection.
        /// </summary>
        public new bool Contains(UserStaticRole item)
        {
            foreach (UserStaticRole workCategory in this.List)
            {
                if (workCategory.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Helper method to check if an item exists in the collection.
        /// </summary>
        public bool Contains(int ID)
        {
            foreach (UserStaticRole item in this.List)
            {
                if (item.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }
        public bool ContainsDeleted(UserStaticRole item)
        {
            // deletedList is searched by equality to the person and role pair, so a removed
            // assignment can be recognised.
            foreach (UserStaticRole workCategory in deletedList)
            {
                if (workCategory.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Helper method to check if a specified item in delation collection.
        /// </summary>
        public bool ContainsDeleted(int ID)
        {
            foreach (UserStaticRole item in deletedList)
            {
                if (item.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
        #endregion

        #endregion

        #region Factory Methods

        private UserStaticRoleCollection()
        {
            // use factory methods and do not use direct creation.
            this.AllowSort = true;
            // MarkAsChild means this collection is saved through its parent account rather than on
            // its own.
            this.AllowFind = true;
            MarkAsChild();
        }

        /// <summary>
        /// Factory method. Creates a new collection of <see cref="UserStaticRoleCollection"/> objects.
        /// </summary>
        /// <returns>A reference to the created <see cref="UserStaticRoleCollection"/> collection.</returns>
        internal static UserStaticRoleCollection NewUserStaticRoleCollection()
        {
            return new UserStaticRoleCollection();
        }

        /// <summary>
        /// Adds a role to this collection, if plausible.
        /// </summary>
        private UserStaticRole AddNewUserStaticRole(int personID, string roleName, int roleID, string roleDescription)
        {
            // programmatically create role and set up relvant bits
            UserStaticRole role = UserStaticRole.NewUserStaticRole();
            // Each property setter marks the role dirty, so the new role is saved with these
            // values.
            role.Name = roleName;
            role.StaticRoleID = roleID;
            role.Description = roleDescription;
            role.PersonID = personID;

            // If an equal role, meaning the same person and role ID, is already present, this one
            // is not added but is still returned to the caller.
            this.Add(role);

            return role;
        }

        /// <summary>
        /// Adds a role to this collection, if plausible.
        /// </summary>
        /// <param name="personID"></param>
        /// <param name="role"></param>
        public UserStaticRole AddNewUserStaticRole(int personID, ROStaticRole role)
        {
            return this.AddNewUserStaticRole(personID, role.Name, role.ID, role.Description);
        }

        /// <summary>
        /// Adds a role to this collection, if plausible.
        /// </summary>
        /// <param name="personID"></param>
        /// <param name="role"></param>
        public UserStaticRole AddNewUserStaticRole(int personID, UserStaticRole role)
        {
            // Takes the other role's own ID as the role ID, not its StaticRoleID.
            return this.AddNewUserStaticRole(personID, role.Name, role.ID, role.Description);
        }

        /// <summary>
        /// Adds a role to this collection, if plausible.
        /// </summary>
        /// <param name="personID"></param>
        /// <param name="role"></param>
        public UserStaticRole AddNewUserStaticRole(int personID, AccountTemplateStaticRole role)
        {
            return this.AddNewUserStaticRole(personID, role.Name, role.ID, role.Description);
        }

        /// <summary>
        /// Adds a role to this collection, if plausible.
        /// </summary>
        /// <param name="personID"></param>
        /// <param name="group"></param>
        public UserStaticRole AddNewUserStaticRole(int personID, IGroup group)
        {
            // The group's ID is used as the static role ID.
            return this.AddNewUserStaticRole(personID, group.GroupName, group.ID, group.GroupDescription);
        }

        /// <summary>
        /// Factory method. Loads a <see cref="UserStaticRoleCollection"/> collection from the database.
        /// </summary>
        /// <returns>A reference to the created <see cref="UserStaticRoleCollection"/> collection.</returns>
        internal static UserStaticRoleCollection GetUserStaticRoleCollection(UserAccount parent)
        {
            UserStaticRoleCollection columnProperties = new UserStaticRoleCollection();
            columnProperties.Fetch(parent);
            return columnProperties;
        }
        #endregion

        #region Server - Side 'DataPortal' methods
        /// <summary>
        /// Override this method to load a new business 
        /// collection with initial values from the database.
        /// </summary>
        /// <param name="criteria">
        /// An <see cref="IEntityCriteria"/> object describing the selection criteria used to load the collection.
        /// </param>	
        protected override void DataPortal_Create(object criteria)
        {
            // Nothing is loaded here; the cast only checks the criteria type.
            Criteria crit = (Criteria)criteria;
        }
        #endregion
        #region Server Side Methods
        /*
     * Fetch() should contain no logic related to the UI.
     * This method gets the collection from the database
     */
        /// <summary>
        /// Refreshes the collection by reloading it from the database.
        /// </summary>
        /// <param name="parent">The UserAccount whose static roles are loaded.</param>
        private void Fetch(UserAccount parent)
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, "SelectStaticRoleByMemberPersonID",
                        new object[] { parent.ID })))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Adds straight to the list, bypassing the duplicate check in Add.
                                this.List.Add(UserStaticRole.GetUserStaticRole(reader));
                            }
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    cn.Close();
                }
            }
        }

        #endregion

        #region Criteria
        /// <summary>
        /// Object criteria.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            #region 'Structors'
            /// <summary>
            /// Constructor.
            /// </summary>
            public Criteria()
                : base(typeof(UserStaticRoleCollection))
            {
            }
            #endregion
        }

        #endregion
    }
}
