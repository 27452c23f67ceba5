using System;
using System.Collections;
using System.Text;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.CommonInterfaces;
using OblaVo.Filters.Conditions;
using Server=CSLA.Server;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    #region UserAccountsList
    /// <summary> 
    /// UserAccountsList Business Collection Class.
    /// </summary>
    [Serializable()]
    public class UserAccountsList : BacchusRootCollectionBase
    {
        #region Fields
        #region Local Variables
        private ArrayList mSelectProperties;
        private ArrayList PersonIDsInRole;
        #endregion
        #endregion

        #region Collection Business Methods
        #region Indexer
        /// <summary>
        ///  Access the collection using the Indexer operator.
        /// </summary>
        public new UserAccount this[int index]
        {
            // Items not of type UserAccount come back as null rather than throwing.
            get { return base.List[index] as UserAccount; }
        }
        #endregion
        #region Add, Remove, Contains, etc.
        /// <summary>
        /// Helper method to add an item to the collection if it doesn't already exist.
        /// </summary>
        /// <param name="item"></param>
        public void Add(UserAccount item)
        {
            // Duplicates are judged by UserAccount.Equals, so a second instance that compares
            // equal is silently dropped.
            if (!Contains(item))
            {
                base.List.Add(item);
            }
        }

        /// <summary>
        /// Replaces any existing collection element with the supplied element.
        /// </summary>
        /// <param name="item">
        ///  <para>
        /// This collection checks the object that is to be replaced for existence.  If 
        /// it does, the old object is removed and the new object replace it at that position.
        ///  </para>
        ///  <para>
        /// If the object does not exist, this method will add the new value.
        ///  </para>
        /// </param>
        public void Replace(UserAccount item)
        {
            if (Contains(item))
            {
                // Equals-based lookup finds the slot of the matching element, which may be a
                // different instance from the one passed in.
                int index = base.List.IndexOf(item);
                base.List.Remove(item);
                // Reinserting at the same index keeps the element's position in the list.
                base.List.Insert(index, item);
            }
            else //so if the object is not in the collection
            {
                base.List.Add(item);
            }
        }
        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// Gets the Report properties for underlying UserAccount properties
        /// </summary>
        public ArrayList SelectProperties
        {
            get
            {
                // Built once on first read and cached; the list is currently always empty.
                if (this.mSelectProperties == null)
                {
                    this.mSelectProperties = this.GetSelectProperties();
                }
                return this.mSelectProperties;
            }
        }

        #endregion
        #region Methods

        // Returns an empty list of Report properties for the UserAccount.
        private ArrayList GetSelectProperties()
        {
            return new ArrayList();
        }

        /// <summary>
        /// Returns true if the list of <see cref="UserAccount"/> contains the <see cref="UserAccount"/>.
        /// </summary>
        public bool Contains(UserAccount item)
        {
            foreach (UserAccount userAccount in base.List)
            {
                // A linear scan using Equals, so the cost grows with the list and a null item
                // matches nothing.
                if (userAccount.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns true if the list of <see cref="UserAccount"/> contains the <see cref="UserAccount"/>.
        /// </summary>
        public bool Contains(int id)
        {
            foreach (UserAccount userAccount in this.List)
            {
                // Matches on the account ID alone, ignoring every other field.
                if (userAccount.ID.Equals(id))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns true if the list of <see cref="UserAccount"/> contains the <see cref="UserAccount"/>.
        /// </summary>
        public bool Contains(string firstName, string middleName, string lastName)
        {
            foreach (UserAccount userAccount in this.List)
            {
                // An exact, case-sensitive match on all three name parts; a null part only matches
                // null.
                if (userAccount.FirstName == firstName && userAccount.MiddleName == middleName && userAccount.LastName == lastName)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Factory Methods
        /// <summary>
        /// Private constructor, use the static NewUserAccountsList methods to create new object from scratch.
        /// </summary>
        private UserAccountsList()
        {
            // Must exist before Fetch runs, because the role filter fills and reads this list.
            PersonIDsInRole = new ArrayList();

            // use factory methods and do not use direct creation.
            this.AllowEdit = true;
        }

        /// <summary>
        /// Factory method to create a new UserAccounts collection item.
        /// </summary>
        /// <returns>New UserAccounts collection item.</returns>
        public static UserAccountsList NewUserAccountsList()
        {
            return new UserAccountsList();
        }


        /// <summary>
        /// Factory method to return an existing UserAccount collection item, loaded by criteria.
        /// </summary>
        /// <returns>UserAccounts collection item filled from criteria for specified user.</returns>
        public static UserAccountsList GetUserAccountsList()
        {
            // -1 for the role and department switches those filters off, NotSet skips the
            // permission check, and usersOnly is true. The keyword is passed as null, which is not
            // equal to "" and so is treated as a keyword by BuildPreFilterSql.
            return Session2.Instance().GetList(new UserAccountsList.Criteria(null, -1, -1, SecurableCommandID.NotSet, null, false, true, null)) as UserAccountsList;
        }
        /// <summary>
        /// Factory method to return an existing UserAccount collection item, loaded by criteria.
        /// </summary>
        /// <returns>UserAccounts collection item filled from criteria for specified user.</returns>
        public static UserAccountsList GetUserAccountsList(Condition condition, int staticRoleID, int departmentID, SecurableCommandID securableCommand, string keyword, bool showArchived, bool usersOnly, string deptPath)
        {
            UserAccountsList list = (UserAccountsList)Session2.Instance().GetList(new UserAccountsList.Criteria(condition, staticRoleID, departmentID, securableCommand, keyword, showArchived, usersOnly, deptPath));
            // Only this overload registers on the "UserAccount" channel; the parameterless one
            // does not.
            list.RegisterToChannel("UserAccount");
            return list;
        }

        /// <summary>
        ///   Start paging through a UserAccountsList
        /// </summary>
        public static IAsyncResult BeginPageUserAccountsList(Condition condition, int staticRoleID, int departmentID, SecurableCommandID securableCommand, string keyword, bool showArchived, bool usersOnly, string deptPath, ListPagedCallback listPaged, AsyncCallback completed, object state)
        {
            return Session2.Instance().BeginPageList(
                new UserAccountsList.Criteria(condition, staticRoleID, departmentID, securableCommand, keyword, showArchived, usersOnly, deptPath),
                listPaged, completed, state);
        }

        /// <summary>
        ///   Finish paging through a UserAccountsList
        /// </summary>
        public static void EndPageUserAccountsList(IAsyncResult ar)
        {
            Session2.Instance().EndPageList(ar);
        }

        #endregion

        #region Server - Side 'DataPortal' methods

        /*
         * This is the server-side Fetch method of the data portal mechanism.
         * As the developer of the business object, you have complete control
         * over the content and logic of this routine. It is possible to have
         * several different Fetch() methods that accept different criteria
         * to load various types of data.
         */
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;

            using (IDbConnection cn = CreateConnection())
            {
                // The same open connection serves both the role query and the main query in Fetch.
                cn.Open();
                try
                {
                    this.Fetch(cn, crit);
                }
                finally
                {
                    cn.Close();
                }
            }
        }

        /// <summary>
        /// Merges a freshly fetched list into this one without clearing, so items already here,
        /// edited or not, are kept. Add skips any that compare equal.
        /// </summary>
        public override void ApplyList(RootCollectionBase collection)
        {
            // Any other collection type is ignored and is not disposed.
            if (!(collection is UserAccountsList))
                return;

            UserAccountsList list = collection as UserAccountsList;

            try
            {
                BeginUpdate();

                // Since we are passed an IList, we must not clear()
                // to do so would remove changes waiting to be 
                // commited.
                foreach (UserAccount data in list)
                    this.Add(data);

                // EndUpdate is skipped if an Add throws, but the incoming list is still disposed.
                EndUpdate();
            }
            finally
            {
                list.Dispose();
            }
        }

        #region Build SQL
        /// <summary>
        /// Escapes a value for use inside a quoted sql string literal.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubling single quotes keeps a value inside its quoted literal: O'Brien becomes
            // O''Brien. Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Build sql statement based on the standard criteria.
        /// </summary>
        /// <param name="crit">The criteria object.</param>
        /// <returns>The sql statement.</returns>
        private string BuildPreFilterSql(Criteria crit)
        {
            // A fixed select list with left joins, so a person with no department, customer,
            // supplier or title still comes back with nulls in those columns. Column 0 must stay
            // Person.ID, because the role filter reads it by ordinal.
            StringBuilder sql = new StringBuilder(
                "SELECT Person.ID, DepartmentID, CustomerID, SupplierID, Type, ActiveDirectoryAlias, UserPrincipleName, Person.CreatedByPersonID, ");
            sql.Append(
                "UserName, PasswordHash, FirstName, MiddleName, LastName, JobTitle, Person.TelephoneNumber, IsDeleted, FullName, ");
            sql.Append(
                "Person.Version, ActiveDirectoryAlias, PriorityLicenceType, IsUser, IsLockedOut, ");
            sql.Append(
                "yDepartment.CalculatedPath AS DepartmentPath, yCustomer.CalculatedPath AS CustomerPath, ySupplier.CalculatedPath AS SupplierPath, ");
            sql.Append(
                "Person.Version, Person.EMail1, Person.EMail2, Person.Email3, Person.DefaultEmailIndex, Person.PasswordExpires, Person.UseExpiry, TitleID, zTitle.Name AS Title, OutstandingWorkloadCount, PasswordHashVersion, Person.AcademyID ");
            sql.Append(
                "FROM Person LEFT JOIN yDepartment ON Person.DepartmentID = yDepartment.ID ");
            sql.Append(
                "LEFT JOIN yCustomer ON Person.CustomerID = yCustomer.ID LEFT JOIN ySupplier ON Person.SupplierID = ySupplier.ID LEFT JOIN zTitle ON Person.TitleID = zTitle.ID");

            // Tracks whether the next condition needs WHERE or AND; every block below must keep
            // this flag up to date.
            bool whereAdded = false;
            // The path filter is keyed on mDepartmentID but matches on mDepartmentPath, so both
            // must be set together.
            if (crit.mDepartmentID != -1)
            {
                // note on the 'sql like injection' glitch.
                // '_' and '[]' characters are still valid within a path name, so we need to insert
                // brackets to ensure that what the user types in matches them exactly. '%' and ']'
                // are not valid, so the user should NEVER type them in...
                sql.AppendFormat(
                    " WHERE yDepartment.CalculatedPath " +
                    " + '\\' " +
                    " LIKE REPLACE(REPLACE(REPLACE('{0}', '[', '[[]'), '_', '[_]'), '%', '[%]') " +
                    "+ '\\%' ", EscapeSqlLiteral(crit.mDepartmentPath));
                // Appending "\" to both sides matches the department itself and every path below
                // it, but not a sibling whose name only starts the same way. For example, Sales
                // matches Sales\ and Sales\North\ but not SalesOps\.
                whereAdded = true;
            }
            if (!crit.mShowArchived)
            {
                if (whereAdded)
                    sql.Append(" AND ");
                else
                    sql.Append(" WHERE ");
                sql.Append(" IsDeleted = 0 ");
                whereAdded = true;
            }
            if (crit.mUsersOnly)
            {
                if (whereAdded)
                    sql.Append(" AND ");
                else
                    sql.Append(" WHERE ");
                sql.Append(" (IsUser = 1 OR IsLockedOut = 1)");
                whereAdded = true;
            }
            // A null keyword is not equal to "", so this block still runs and produces LIKE '%%',
            // which matches any non-null column.
            if (crit.mKeyword != "")
            {
                if (whereAdded)
                    sql.Append(" AND ");
                else
                    sql.Append(" WHERE ");
                // Only quotes are escaped here, so % and _ typed in the keyword still act as LIKE
                // wildcards.
                string keyword = EscapeSqlLiteral(crit.mKeyword);
                sql.AppendFormat("(FullName LIKE '%{0}%' ", keyword);
                sql.AppendFormat("OR yDepartment.CalculatedPath LIKE '%{0}%' ", keyword);
                sql.AppendFormat("OR yCustomer.CalculatedPath LIKE '%{0}%' ", keyword);
                sql.AppendFormat("OR  ySupplier.CalculatedPath LIKE '%{0}%' ", keyword);
                sql.AppendFormat("OR JobTitle LIKE '%{0}%' ", keyword);
                sql.AppendFormat("OR UserPrincipleName LIKE '%{0}%') ", keyword);
            }

            return sql.ToString();
        }
        
        /// <summary>
        /// Fetches the user accounts matching the given criteria
        /// </summary>
        /// <param name="conn">A open Db</param>
        /// <param name="crit">The search criteria object</param>
        private void Fetch(IDbConnection conn, Criteria crit)
        {
            AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
            // Role members are loaded first and then filtered in memory in ApplyServerSideFilter,
            // rather than being joined in SQL.
            if (crit.mStaticRoleID != -1)
            {
                // Cleared so that members from an earlier fetch on this instance do not leak into
                // this one.
                PersonIDsInRole.Clear();
                using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, "SELECT PersonID FROM xPersonStaticRole WHERE StaticRoleID = " + crit.mStaticRoleID)))
                    try
                    {
                        while (reader.Read())
                        {
                            PersonIDsInRole.Add(reader.GetInt32(0));
                        }
                    }
                    finally
                    {
                        reader.Close();
                    }
            }

            string sql = BuildPreFilterSql(crit);
            SafeDataReader reader2 = new SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, sql));
            try
            {
                // With a paging callback, rows go out page by page and this list itself stays
                // empty.
                if (crit.PagingCallbackObject != null)
                {
                    FetchPages(reader2, crit, crit.PagingCallbackObject);
                    return;
                }
                while (reader2.Read())
                {
                    ApplyServerSideFilter(reader2, this.List, crit);
                }
            }
            finally
            {
                reader2.Close();
            }
        }
        /// <summary>
        /// Filters in code what the SQL could not express, namely role membership and effective
        /// permission, then adds the surviving row to the given list.
        /// </summary>
        private void ApplyServerSideFilter(SafeDataReader reader, IList list, Criteria crit)
        {
            if (crit.mStaticRoleID != -1)
            {
                // Relies on Person.ID being column 0 of the select.
                if (PersonIDsInRole.Contains(reader.GetInt32(0)) == false)
                    return;
            }

            if (crit.mSecurableCommand != SecurableCommandID.NotSet)
            {
                // The second argument differs between the two branches; it is true only when
                // permissions are needed for the check below.
                UserAccount account = UserAccount.GetUserAccount(reader, true);

                if (account.EffectivePermissions.Contains(crit.mSecurableCommand))
                {
                    list.Add(account);
                }
            }
            else
            {
                UserAccount account = UserAccount.GetUserAccount(reader, false);
                list.Add(account);
            }
        }

        /// <summary>
        /// Sends pages of matching accounts to the feedback object; offset counts rows read,
        /// including filtered-out rows, not accounts delivered.
        /// </summary>
        private void FetchPages(SafeDataReader reader, Criteria crit, IDataFetchFeedback feedback)
        {
            bool cancelled = false;
            int offset = 0;
            int chunkSize = feedback.PageSize;
            UserAccountsList thisPage = new UserAccountsList();
            // Cancellation is checked before reading the next row, but only after a page has been
            // sent.
            while (reader.Read() && (cancelled == false))
            {
                ++offset;

                this.ApplyServerSideFilter(reader, thisPage, crit);
                // Pages fill with accepted accounts only, so a page may take many rows. A PageSize
                // of 0 or less never equals Count, so everything arrives in the final call.
                if (thisPage.Count == chunkSize)
                {
                    feedback.NextPage(thisPage, offset, ref cancelled);
                    thisPage = new UserAccountsList();
                }
            }

            // Always sent once more, even when empty or after cancellation, so the receiver always
            // sees the final offset.
            feedback.NextPage(thisPage, offset, ref cancelled);
        }

        #endregion

        #endregion

        #region Criteria

        /// <summary>
        /// Object criteria.
        /// </summary>
        [Serializable()]
        private class Criteria : PageableCriteriaBase
        {
            #region structure
            /// <summary>
            /// Criteria structure.
            /// </summary>
            public Condition mSearchCriteria;
            /// <summary>
            /// -1 means no role filter.
            /// </summary>
            public int mStaticRoleID;
            /// <summary>
            /// -1 means no department filter; otherwise mDepartmentPath is matched.
            /// </summary>
            public int mDepartmentID;
            public SecurableCommandID mSecurableCommand;
            /// <summary>
            /// Compared against "" to disable the keyword filter; null is not treated as empty.
            /// </summary>
            public string mKeyword;
            public bool mShowArchived;
            public bool mUsersOnly;
            public string mDepartmentPath;
            #endregion

            #region 'structors
            /// <summary>
            /// Constructor.
            /// </summary>
            public Criteria(Condition searchCriteria, int staticRoleID, int departmentID, SecurableCommandID securableCommand, string keyword, bool showArchived, bool usersOnly, string deptPath)
                : base(typeof(UserAccountsList))
            {
                this.mSearchCriteria = searchCriteria;
                this.mStaticRoleID = staticRoleID;
                this.mDepartmentID = departmentID;
                this.mSecurableCommand = securableCommand;
                this.mKeyword = keyword;
                this.mShowArchived = showArchived;
                this.mUsersOnly = usersOnly;
                this.mDepartmentPath = deptPath;
            }
            public Criteria(Condition searchCriteria, int staticRoleID, int departmentID, SecurableCommandID securableCommand, string keyword, bool showArchived, bool usersOnly, string deptPath, IDataFetchFeedback pageCallback)
                : this(searchCriteria, staticRoleID, departmentID, securableCommand, keyword, showArchived, usersOnly, deptPath)
            {
                this.PagingCallbackObject = pageCallback;
            }
            #endregion
        }
        #endregion

    }
    #endregion
}
