/*
 * Builds a read-only list of the effective permissions of a user account, static role or dynamic
 * role. It gathers permissions granted directly and permissions inherited through static roles and
 * their parent roles. Fetch picks a type code from the parent's runtime type.
 * GetEffectivePermissions loads the direct grants and the role IDs, then loads each role's
 * permissions and labels every entry with its source. Role names are cached per instance in
 * mRoleNameCache. A licence allowance list is shared through ServerCache, and for restricted user
 * accounts it decides which entries are flagged as denied by licence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
    /// Summary of a collection of ROEffectivePermisson objects
	/// </summary>
    /// <version>$Revision$</version>
	[Serializable]
    public class ROEffectivePermissionCollection : BacchusReadOnlyCollectionBase
    {
        #region Data Elements

        /// <summary>
        /// Maps a static role ID to its name so GetRoleName queries each role at most once per
        /// collection instance. A role with no matching row is cached as "&lt;undefined&gt;", and
        /// nothing is cached when the query throws.
        /// </summary>
        Hashtable mRoleNameCache;

        #endregion // Data Elements

        #region Properties

        /// <summary>
        ///  Returns the contained ROEffectivePermission at the requested index.
        /// </summary>
        public ROEffectivePermission this[int index]
        {
            // The as cast yields null rather than throwing if an element is not an
            // ROEffectivePermission.
            get { return this.List[index] as ROEffectivePermission; }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Determine if the contained list holds the provided ROEffectivePermission object.
        /// </summary>
        /// <param name="item">The object to search for</param>
        /// <returns>True if the contained list holds the provided ROEffectivePermission object</returns>
        public bool Contains(ROEffectivePermission item)
        {
            // Linear scan using the item's Equals override; an empty list returns false.
            foreach (ROEffectivePermission p in List)
                if (p.Equals(item)) return true;
            return false;
        }

        /// <summary>
        /// Determine if the contained list holds a permission for the provided command.
        /// </summary>
        /// <param name="cmd">The command to search for</param>
        /// <returns>True if the contained list holds a permission for the provided command</returns>
        public bool Contains(SecurableCommandID cmd)
        {
            // Matches on command alone, so this returns true when any source grants the command,
            // including entries flagged IsDeniedByLicence.
            foreach (ROEffectivePermission p in List)
                if ( p.SecurableCommand == cmd ) return true;
            return false;
        }


        /// <summary>
        /// String.Equals(string) compares ordinally, so the name match is case-sensitive.
        /// </summary>
        public bool Contains(string permissionName)
        {
            foreach (ROEffectivePermission p in List)
                if (p.PermissionName.Equals(permissionName)) return true;
            return false;
        }


        #endregion // Methods

        #region Constructors

        /// <summary>
        /// Private so that instances come only from the factory methods below.
        /// </summary>
        private ROEffectivePermissionCollection()
        {
            this.mRoleNameCache = new Hashtable();
            this.AllowSort = true;
            this.AllowFind = true;
        }

		#endregion // Constructors

        #region Factory Methods

        /// <summary>
        /// Returns an empty collection without running Fetch.
        /// </summary>
        internal static ROEffectivePermissionCollection NewROEffectivePermissionCollection()
        {
            return new ROEffectivePermissionCollection();
        }


        /// <summary>
        /// Populates synchronously through Fetch rather than through a data portal; the parent's
        /// runtime type decides which queries run.
        /// </summary>
        internal static ROEffectivePermissionCollection GetROEffectivePermissionCollection(BacchusBusinessBase parent)
        {
            ROEffectivePermissionCollection coll = new ROEffectivePermissionCollection();
            coll.Fetch(parent);
            return coll;
        }

        #endregion // Factory Methods

        #region Data Access - Fetch

        /// <summary>
        /// The list is unlocked only while entries are added and relocked at the end.
        /// </summary>
        private void Fetch( BacchusBusinessBase parent )
        {
            // Retrieve raw data.
            List<ROEffectivePermission> permissions = null;
            // Type codes passed on are 1 for a user account, 2 for a static role and 3 for a
            // dynamic role. Any other parent type leaves permissions null, so nothing is added,
            // but the licence cache is still checked and the list is still relocked.
            if (parent is UserAccount)
                permissions = GetEffectivePermissions(1, parent.ID);
            else if (parent is StaticRole)
                permissions = GetEffectivePermissions(2, parent.ID);
            else if (parent is DynamicRole)
                permissions = GetEffectivePermissions(3, parent.ID);

            // Check server cache, then popululate the display info
            ArrayList licenceAllowances;
            // The allowance list is stored under ModuleKey.None and "LicenceAllowances", so it is
            // shared by every collection. The first fetch builds it from the licence restriction
            // type: Secondary selects the secondary permission set and any other type selects the
            // business set.
            if (ServerCache.Contains(ModuleKey.None, "LicenceAllowances"))
                licenceAllowances = (ArrayList)ServerCache.GetVal(ModuleKey.None, "LicenceAllowances");
            else
            {
                if (LicenceDisplayInfo.GetLicenceDisplayInfo().RestrictionType == CountableKeyType.Secondary)
                    licenceAllowances = new ArrayList(LicenceRestrictions.SecondaryLicencePermissions);
                else
                    licenceAllowances = new ArrayList(LicenceRestrictions.BusinessLicencePermissions);
                // This code does not rebuild the list while the cache entry exists, so a later
                // change of restriction type is not seen here until the entry is gone.
                ServerCache.Add(ModuleKey.None, "LicenceAllowances", licenceAllowances);
            }


            // POPULATE
            this.Locked = false;
            // Only user accounts can be restricted, so entries fetched for roles always get
            // IsDeniedByLicence false.
            bool isRestrictedUser = false;
            if (parent is UserAccount)
            {
                UserAccount account = (UserAccount)parent;
                isRestrictedUser = account.IsRestricted;
            }
            if (permissions != null)
                foreach ( ROEffectivePermission effectivePermission in permissions )
                {
                    // Example: for a restricted user, a command missing from the allowance list
                    // gives true. For an unrestricted user the result is false whatever the list
                    // holds. The flag is set before the duplicate check, so it is also computed
                    // for entries that are then dropped.
                    effectivePermission.IsDeniedByLicence = isRestrictedUser && !licenceAllowances.Contains(effectivePermission.SecurableCommand);

                    // Don't add duplicates(multiple sources)
                    if (!ContainsPermission(effectivePermission))
                        List.Add(effectivePermission);
                }
            this.Locked = true;
        }

        /// <summary>
        /// The duplicate key is command plus Source plus StateDef. The same command granted
        /// directly and through a role named Admins is therefore kept twice, once as "Applied
        /// Directly" and once as "Member of 'Admins'".
        /// </summary>
        bool ContainsPermission(ROEffectivePermission permission)
        {
            foreach (ROEffectivePermission p in this.List)
                if (p.SecurableCommand == permission.SecurableCommand
                    && p.Source == permission.Source
                    && p.StateDef == permission.StateDef)
                    return true;
            return false;
        }

        /// <summary>
        /// Returns the direct grants first, followed by the grants of each role in roleList in list
        /// order. Nothing is deduplicated here; Fetch does that.
        /// </summary>
        private List<ROEffectivePermission> GetEffectivePermissions(int objectType, int objectID)
        {
            List<ROEffectivePermission> retListPerms = new List<ROEffectivePermission>();
            List<int> roleList = new List<int>();
            List<ROEffectivePermission> directPermList = null;

            // Direct Grants 
            switch (objectType)
            {
                // A user's direct grants, plus the static roles the user belongs to, already
                // expanded with their parent roles by GetStaticRoleList.
                case 1:
                    directPermList = GetUserPermissions(objectID);
                    roleList = GetStaticRoleList(objectID); 
                    break;
                // A static role counts itself in roleList. Its own permissions are therefore
                // loaded a second time in the inherited loop and labeled as membership of itself.
                // Because the Source differs, ContainsPermission keeps both entries.
                case 2:
                    directPermList = GetStaticRolePermissions(objectID);
                    roleList.Add(objectID);

                    // Expand Parenting Role list
                    List<int> revList = new List<int>(roleList);  //make a copy and loop over this list
                    // The loop runs over the copy because AddNewParentRoles appends to roleList.
                    // Enumerating a List<T> while it is modified throws InvalidOperationException.
                    foreach (int roleID in revList)
                        AddNewParentRoles(roleList, roleID);
                    break;
                // Dynamic roles get only their direct grants; roleList stays empty, so nothing is
                // inherited.
                case 3:
                    directPermList = GetDynamicRolePermissions(objectID);
                    break;
                // Fetch passes only 1, 2 or 3, so this branch only guards other callers.
                default:
                    directPermList = new List<ROEffectivePermission>();
                    break;
            }

            // Mark the source of the direct permissions
            directPermList.ForEach(delegate(ROEffectivePermission perm)
            {
                perm.Source = "Applied Directly";
            });

            retListPerms.AddRange(directPermList);

            // Inherited Permissions
            foreach (int staticRoleId in roleList)
            {
                List<ROEffectivePermission> rolePermList = GetStaticRolePermissions(staticRoleId);

                // Mark the source of the inheritted permissions
                rolePermList.ForEach(delegate(ROEffectivePermission perm)
                {
                    // GetRoleName runs once per permission, but after the first call for a role
                    // the cache answers. Example: role 7 named Clerks gives the label "Member of
                    // 'Clerks'".
                    perm.Source = String.Format("Member of '{0}'", GetRoleName(staticRoleId));
                });
                retListPerms.AddRange(rolePermList);
            }
            return retListPerms;
        }

        /// <summary>
        /// Returns the cached name when present. Otherwise it queries StaticRole by ID and caches
        /// the result. With no matching row the result is "&lt;undefined&gt;"; with several rows
        /// the last one read wins.
        /// </summary>
        private String GetRoleName(int roleID)
        {
            // Attempt to find it in the cache
            if (this.mRoleNameCache.Contains(roleID))
                return (String)this.mRoleNameCache[roleID];

            // Retrieve it!
            String retVal;
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                // Set only after Open succeeds; if Open throws, the exception propagates and
                // nothing is cached.
                retVal = "<undefined>";
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(base.Provider);
                    IDataParameter parmRoleID = DataAccess.ConnectionFactory.GetParameter("@RoleID", roleID);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, CommandType.Text, "SELECT Name FROM StaticRole WHERE ID = @RoleID", parmRoleID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                retVal = reader.GetString("Name");
                            }
                            this.mRoleNameCache.Add(roleID, retVal);
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads the user's direct static role memberships, then appends every ancestor role, so
        /// the returned list is the user's full role closure with no repeats.
        /// </summary>
        private List<int> GetStaticRoleList(int userID)
        {
            List<int> roleIDs = new List<int>();
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(base.Provider);
                    IDataParameter parmUID = DataAccess.ConnectionFactory.GetParameter("@UID", userID);
                    using (SafeDataReader reader =
                        new SafeDataReader(helper.ExecuteReader(connection, CommandType.Text, "SELECT StaticRoleID FROM xPersonStaticRole Where PersonID = @UID", parmUID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                roleIDs.Add(reader.GetInt32("StaticRoleID"));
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
                    connection.Close();
                }
            }

            // Expand Parenting Role list
            IList<int> revList = new List<int>(roleIDs);  //make a copy and loop over this list
            // The loop runs over the copy because AddNewParentRoles appends to roleIDs while the
            // loop runs.
            foreach (int roleID in revList)
            {
                AddNewParentRoles(roleIDs, roleID);
            }

            return roleIDs;
        }

        /// <summary>
        /// Depth-first: for each parent row of roleID it skips -1, which marks a root, and skips
        /// IDs already in the list, then appends the parent and recurses. The duplicate check also
        /// stops cycles in the role graph. Example: 5→3, 3→1, 1→-1 turns [5] into [5,3,1]. Each
        /// level opens its own connection while its caller's reader is still open, so open
        /// connections grow with the depth.
        /// </summary>
        private void AddNewParentRoles(List<int> targetRoleList, int roleID)
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(base.Provider);
                    IDataParameter parmContainedID = DataAccess.ConnectionFactory.GetParameter("@ContainedID", roleID);
                    using (SafeDataReader reader =
                        new SafeDataReader(helper.ExecuteReader(connection, 
                                                                CommandType.Text, 
                                                                "SELECT ParentStaticRoleID FROM xContainedStaticRole Where ContainedStaticRoleID = @ContainedID", 
                                                                parmContainedID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Get Parent
                                int parentRoleID = reader.GetInt32("ParentStaticRoleID");
                                // Check for root element
                                if (parentRoleID != -1)
                                {
                                    bool contains = false;
                                    // Check for duplicates
                                    foreach (int id in targetRoleList)
                                    {
                                        if (id == parentRoleID)
                                        {
                                            contains = true;
                                        }
                                    }
                                    // Don't add duplicates
                                    if (!contains)
                                    {
                                        // Add new item
                                        targetRoleList.Add(parentRoleID);
                                        AddNewParentRoles(targetRoleList, parentRoleID);
                                    }
                                }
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
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Calls the stored procedure with roleID as its only argument. Column 0 is the command ID,
        /// column 1 is a string and column 2 is an int. The second factory argument is false here
        /// and in GetUserPermissions, and true only in GetDynamicRolePermissions.
        /// </summary>
        private List<ROEffectivePermission> GetStaticRolePermissions(int roleID)
        {
            List<ROEffectivePermission> retCol = new List<ROEffectivePermission>();

            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(base.Provider);
                    using (SafeDataReader reader =
                        new SafeDataReader(helper.ExecuteReader(connection, 
                                                                "Security_GetStaticRolePermissionsForEffectiveSecurity",                                                                 
                                                                roleID )))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // An enum cast does not validate, so an integer with no named
                                // SecurableCommandID member still becomes a value.
                                SecurableCommandID cmd = (SecurableCommandID)reader.GetInt32(0);

                                ROEffectivePermission perm = ROEffectivePermission.GetROEffectivePermission(cmd,
                                    false,
                                    reader.GetString(1),
                                    reader.GetInt32(2));
                                retCol.Add(perm);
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
                    connection.Close();
                }
            }
            return retCol;
        }

        /// <summary>
        /// Same row shape and construction as GetStaticRolePermissions, read from the per-user
        /// stored procedure.
        /// </summary>
        private List<ROEffectivePermission> GetUserPermissions(int userID)
        {
            List<ROEffectivePermission> retCol = new List<ROEffectivePermission>();

            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(base.Provider);
                    using (SafeDataReader reader =
                        new SafeDataReader(helper.ExecuteReader(connection,
                                                                "Security_GetUserPermissionsForEffectiveSecurity",
                                                                userID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                SecurableCommandID cmd = (SecurableCommandID)reader.GetInt32(0);

                                ROEffectivePermission perm = ROEffectivePermission.GetROEffectivePermission(
                                    cmd,
                                    false, 
                                    reader.GetString(1), 
                                    reader.GetInt32(2));

                                retCol.Add(perm);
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
                    connection.Close();
                }
            }
            return retCol;
        }

        /// <summary>
        /// Same row shape as the other two loaders; these entries alone are built with true as the
        /// second argument.
        /// </summary>
        private List<ROEffectivePermission> GetDynamicRolePermissions(int dynamicRoleID)
        {
            List<ROEffectivePermission> retCol = new List<ROEffectivePermission>();

            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(base.Provider);
                    using (SafeDataReader reader =
                        new SafeDataReader(helper.ExecuteReader(connection,
                                                                "Security_GetDynamicRolePermissionsForEffectiveSecurity",
                                                                dynamicRoleID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                SecurableCommandID cmd = (SecurableCommandID)reader.GetInt32(0);

                                ROEffectivePermission perm = ROEffectivePermission.GetROEffectivePermission(
                                    cmd,
                                    true,
                                    reader.GetString(1),
                                    reader.GetInt32(2));
                                retCol.Add(perm);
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
                    connection.Close();
                }
            }
            return retCol;
        }
        
        #endregion // Data Access - Fetch
    }
}
