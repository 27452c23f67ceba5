/*
 * Static role (group) business object holding its own fields and three editable child collections:
 * permissions, contained static roles and user accounts. A read-only effective-permission
 * collection is also kept. A role is loaded by ID through the SelectStaticRoleByPK procedure; the
 * reader-based Fetch sets the fields, marks the object old and loads all four child collections
 * against this instance. Saving clears the client security cache, writes this row and records an
 * Added, Updated or Deleted event. It then saves the three editable collections and finally clears
 * the XPO security cache. A name is required and, as a delayed rule, must pass a database
 * uniqueness check.
 */
using System;
using System.Collections;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Data;
using System.Xml.Serialization;
using System.Collections.Generic;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using BusinessObject = OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	#region StaticRole
	
	[Serializable]
    public class StaticRole : BacchusCachableBase, IGroupMembershipAssignable, IGroup, IPermissionAssignable
	{
		#region Business Methods
		#region Standard

        private bool mIsSystem;
        private string mName = "";
        private string mDescription = "";
        /// <summary>
        /// Starts empty with emptyIsMin set; Fetch passes the same flag when it reads CreatedDate.
        /// </summary>
        private SmartDate mCreatedDate = new SmartDate(true);
        /// <summary>
        /// -1 for sort order and creator means "not set"; AssignServerDefaults fills in the creator
        /// when it is still -1.
        /// </summary>
        private int mSortOrder = -1;
        private bool mIsVisible = true;
        private int mCreatedByPersonID = -1;
        private string mMapsToADGroup = "";

        /// <summary>
        /// Child collections start as new empty collections, so a new role has non-null children
        /// before any fetch.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
        private StaticRoleStaticRoleCollection mStaticRoleCollection = StaticRoleStaticRoleCollection.NewStaticRoleStaticRoleCollection();

        [AutoObserve]
        [AutoDispose]
        private PermissionCollection mPermissionCollection = PermissionCollection.NewPermissionCollection();

        [AutoObserve]
        [AutoDispose]
        private StaticRoleUserAccountCollection mUserAccountCollection = StaticRoleUserAccountCollection.NewStaticRoleUserAccountCollection();

        #region BusinessPropeties
        [BusinessObject.VisibilityAttribute(BusinessObject.VisibilityTargets.Screen)]
        public string Name
        {
            get { return mName; }
            set
            {
                if (value != mName)
                {
                    mName = value;
                    MarkDirtyNotify("Name", mName);
                }
            }
        }

        [BusinessObject.VisibilityAttribute(BusinessObject.VisibilityTargets.Screen)]
        public string Description
        {
            get { return mDescription; }
            set
            {
                if (value != mDescription)
                {
                    mDescription = value;
                    MarkDirtyNotify("Description", mDescription);
                }
            }
        }

        /// <summary>
        /// Exposes the date as text. The setter compares against Text and assigns Text, so
        /// SmartDate parses the string.
        /// </summary>
        public string CreatedDate
        {
            get { return mCreatedDate.ToString(); }
            set
            {
                if (value != mCreatedDate.Text)
                {
                    mCreatedDate.Text = value;
                    MarkDirtyNotify("CreatedDate", mCreatedDate);
                }
            }
        }

        [BusinessObject.VisibilityAttribute(BusinessObject.VisibilityTargets.Screen)]
        public DateTime CreatedDateTime
        {
            get { return mCreatedDate.Date; }
        }

        [BusinessObject.VisibilityAttribute(BusinessObject.VisibilityTargets.Screen, Category = "SortOrder", Internal = true)]
        public int SortOrder
        {
            get { return mSortOrder; }
            set
            {
                if (value != mSortOrder)
                {
                    mSortOrder = value;
                    MarkDirtyNotify("SortOrder", mSortOrder);
                }
            }
        }


        [BusinessObject.VisibilityAttribute(BusinessObject.VisibilityTargets.Screen, Internal = true)]
        public bool IsVisible
        {
            get { return mIsVisible; }
            set
            {
                if (value != mIsVisible)
                {
                    mIsVisible = value;
                    MarkDirtyNotify("IsVisible", mIsVisible);
                }
            }
        }


        [BusinessObject.VisibilityAttribute(BusinessObject.VisibilityTargets.Screen, Internal = true)]
        public bool IsSystem
        {

            get { return mIsSystem; }
            set
            {
                if (value != mIsSystem)
                {
                    mIsSystem = value;
                    MarkDirtyNotify("IsSystem", mIsSystem);
                }
            }
        }


        [BusinessObject.VisibilityAttribute(BusinessObject.VisibilityTargets.Screen)]
        public int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
            set
            {
                if (value != mCreatedByPersonID)
                {
                    mCreatedByPersonID = value;
                    MarkDirtyNotify("CreatedByPersonID", mCreatedByPersonID);
                }
            }
        }

        [BusinessObject.VisibilityAttribute(BusinessObject.VisibilityTargets.Screen, Internal = true)]
        public string MapsToADGroup
        {
            get { return mMapsToADGroup; }
            set
            {
                if (value != mMapsToADGroup)
                {
                    mMapsToADGroup = value;
                    MarkDirtyNotify("MapsToADGroup", mMapsToADGroup);
                }
            }
        }

        /// <summary>
        /// Always true for static roles.
        /// </summary>
        public bool SupportsADGroupMapping
        {
            get { return true; }
        }


        [BusinessObject.VisibilityAttribute(BusinessObject.VisibilityTargets.Screen)]
        public StaticRoleStaticRoleCollection StaticRoles
        {

            get { return mStaticRoleCollection; }
            set
            {
                if (value != mStaticRoleCollection)
                {
                    mStaticRoleCollection = value;
                    // The comparison is by reference, so assigning the same collection instance
                    // does not mark the object dirty.
                    MarkDirtyNotify("StaticRoles", mStaticRoleCollection);
                }
            }
        }

        public StaticRoleUserAccountCollection UserAccounts
        {
            get { return mUserAccountCollection; }
            set
            {
                if (value != mUserAccountCollection)
                {
                    mUserAccountCollection = value;
                    MarkDirtyNotify("UserAccounts", mUserAccountCollection);
                }
            }
        }

        #endregion

        /// <summary>
        /// Read-only; it has no setter and is replaced only in FetchChildren.
        /// </summary>
        private ROEffectivePermissionCollection mROEffectivePermissionCollection = ROEffectivePermissionCollection.NewROEffectivePermissionCollection();
        public ROEffectivePermissionCollection EffectivePermissions
        {
            get { return mROEffectivePermissionCollection; }
        }

        #endregion

        #region Class Implementation

        /// <summary>
        /// RegisterToObjects also runs in FetchChildren after the collections are replaced, so the
        /// fetched instances are registered too.
        /// </summary>
        private StaticRole()
        {
            /* require use of factory method */
            RegisterToObjects();
        }

        private StaticRole(int ID)
            : this()
        {
            SetID(ID);
        }

        public static StaticRole NewStaticRole()
        {
            // The new role takes its ID from Session2.NewID; nothing is read from the database.
            return new StaticRole(Session2.NewID);
        }

        public static StaticRole GetStaticRole(int ID)
        {
            // Returns null if the session's result is not a StaticRole.
            return Session2.Instance().GetObject(new Criteria(ID)) as StaticRole;
        }

        
        /// <summary>
        /// The reader must already be on a row. Fetch reads it by column name and then queries the
        /// database again for the child collections.
        /// </summary>
        internal static StaticRole GetStaticRole(SafeDataReader reader)
        {
            StaticRole staticRole = new StaticRole();
            staticRole.Fetch(reader);
            return staticRole;
        }
        #endregion

        #region standard
        /// <summary>
        /// Create only sets the ID from the criteria; the other fields keep their initial values.
        /// </summary>
        protected override void DataPortal_Create(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            SetID(crit.mID);
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            Fetch(crit.mID);
        }

        /// <summary>
        /// mOID is set before the query. If no row comes back, ID becomes -1 while the other fields
        /// keep their previous values. The finally blocks close the reader and the connection even
        /// when reading throws.
        /// </summary>
        protected override void Fetch(int fetchID)
        {
            mOID = fetchID;
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, "SelectStaticRoleByPK", fetchID)))
                    {
                        try
                        {
                            if (reader.Read())
                            {
                                Fetch(reader);
                            }
                            else
                            {
                                SetID(-1);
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

        private void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            mName = reader.GetString("Name");
            mDescription = reader.GetString("Description");
            // Passes the current emptyIsMin flag so an empty database value is handled the same
            // way as the initial date.
            mCreatedDate = reader.GetSmartDate("CreatedDate", mCreatedDate.EmptyIsMin);
            mSortOrder = reader.GetInt32("SortOrder");
            mIsVisible = reader.GetBoolean("IsVisible");
            mIsSystem = reader.GetBoolean("IsSystem");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mMapsToADGroup = reader.GetString("MapsToADGroup");
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            // mOID is set from the ID the row actually held.
            mOID = ID;
            // Flags the object as an existing, unchanged record before its child collections are
            // loaded.
            MarkOld();
            FetchChildren();
        }

        private void FetchChildren()
        {
            // Each collection is loaded with this role as its parent, replacing the empty
            // collections created with the object.
            mPermissionCollection = PermissionCollection.GetPermissionCollection(this);
            mStaticRoleCollection = StaticRoleStaticRoleCollection.GetStaticRoleStaticRoleCollection(this);
            mUserAccountCollection = StaticRoleUserAccountCollection.GetStaticRoleUserAccountCollection(this);
            mROEffectivePermissionCollection = ROEffectivePermissionCollection.GetROEffectivePermissionCollection(this);

            RegisterToObjects();
        }

        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            // Clears the client security cache before the base save logic runs.
            SecurityClient.GetInstance().ClearSecurityCache();
            base.DoBeforeUpdate(args);
        }

        protected override void DoUpdateThis(UpdateEventArgs args)
        {
            base.DoUpdateThis(args);
            args.AddEvent("StaticRole", "Updated");
        }

        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            base.DoDeleteUpdate(helper, args);
            args.AddEvent("StaticRole", "Deleted");
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            base.DoInsertUpdate(helper, args);
            args.AddEvent("StaticRole", "Added");
        }

        protected override void DoAfterUpdate(UpdateEventArgs args)
        {
            base.DoAfterUpdate(args);
            // Runs after the base post-update steps, once the role and its children are saved.
            ResetXpoSecurityCache();
        }

        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            base.DoModifyUpdate(helper, args);
            args.AddEvent("StaticRole", "Updated");
        }

        /// <summary>
        /// Saves permissions, then contained roles, then user accounts. The effective permissions
        /// are read-only and are not saved.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {

            mPermissionCollection.Update(this, args);
            mStaticRoleCollection.Update(this, args);
            mUserAccountCollection.Update(this, args);

        }

        /// <summary>
        /// Fills the creator and date only when they are still unset, so values loaded from the
        /// database are kept. For example, mCreatedByPersonID of -1 becomes the current user's ID.
        /// </summary>
        protected override void AssignServerDefaults()
        {
            //only created
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            if (mCreatedDate.IsEmpty)
            {
                // The "g" format gives the short date and short time in the current culture, at
                // midnight of today. SmartDate then parses that text.
                mCreatedDate.Text = DateTime.Today.ToString("g");
            }

            base.AssignServerDefaults();
        }

        protected override void CheckSimpleRules()
        {
            // Fails when the name is null or empty, reported against "GroupName".
            BrokenRules.Assert("HasName", "You must enter a Name for the Group", "GroupName", String.IsNullOrEmpty(mName));
            base.CheckSimpleRules();
        }

        protected override void CheckDelayedRules()
        {
            // Runs as a delayed rule because it needs a database query.
            BrokenRules.Assert("NameNotUnique", Strings.SGroupNameNotUnique, "GroupName", !IsGroupNameUnique());
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            ArrayList aList = new ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                aList.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
            }

            aList.Add(ConnectionFactory.GetParameter("@Name", mName, string.Empty));
            aList.Add(ConnectionFactory.GetParameter("@Description", mDescription, string.Empty));
            aList.Add(ConnectionFactory.GetParameter("@CreatedDate", mCreatedDate.DBValue, null));
            aList.Add(ConnectionFactory.GetParameter("@SortOrder", mSortOrder, -1));
            aList.Add(ConnectionFactory.GetParameter("@IsVisible", mIsVisible, true));
            aList.Add(ConnectionFactory.GetParameter("@IsSystem", mIsSystem, false));
            aList.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1));
            aList.Add(ConnectionFactory.GetParameter("@MapsToADGroup ", mMapsToADGroup, string.Empty));

            return ((IDataParameter[])(aList.ToArray(typeof(IDataParameter))));
        }

        /// <summary>
        /// Criteria built from the current ID, used by the base class to address this role.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        protected override void ReFetch()
        {
            Fetch(ID);
        }
        #endregion


        [Serializable]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Defaults to -1 until the constructor assigns the requested ID.
            /// </summary>
            public int mID = -1;
            public Criteria(int ID)
                : base(typeof(StaticRole))
            {
                mID = ID;
            }
        }
        #endregion

        /// <summary>
        /// Returns the numeric ID as text, not the name.
        /// </summary>
        public override string FriendlyName
        {
            get { return ID.ToString(); }
        }


        /// <summary>
        /// CheckStaticRoleNameUnique returns up to two result sets, each with a count in its first
        /// column. The name counts as unique only if both counts are 0. For example, 0 then 1 gives
        /// false. The second count is read only while the first was 0, and a result set without a
        /// row leaves the earlier value.
        /// </summary>
        private bool IsGroupNameUnique()
        {
            bool wasUnique = true;

            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, "CheckStaticRoleNameUnique", Name, ID)))
                    {
                        try
                        {
                            // See if there's any other roles we're the name
                            if (reader.Read())
                            {
                                wasUnique = reader.GetInt32(0) == 0;
                            }
                            // Moves to the second result set whether or not the first one had a
                            // row.
                            reader.NextResult();
                            if (wasUnique && reader.Read())
                            {
                                wasUnique = reader.GetInt32(0) == 0;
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
            return wasUnique;
        }

        public string DisplayName
        {
            get { return Name; }
        }


        public PermissionCollection Permissions
        {
            get { return mPermissionCollection; }
            // Assigns directly, without MarkDirtyNotify.
            set { mPermissionCollection = value; }
        }

        public IList IsMemberOf
        {
            get { return StaticRoles; }
            // Any IList that is not a StaticRoleStaticRoleCollection raises InvalidCastException
            // here.
            set { StaticRoles = (StaticRoleStaticRoleCollection)value; }
        }

        /// <summary>
        /// Merges only: permissions are added by CommandID when missing. When the source is a
        /// StaticRole, contained roles are added by ContainedStaticRoleID and user accounts by ID
        /// when missing. Nothing already present is removed or replaced.
        /// </summary>
        public void ImportPropertiesFrom(IGroup clippedObject)
        {
            foreach (Permission permission in clippedObject.Permissions)
            {
                if (!Permissions.Contains(permission.CommandID))
                {
                    Permissions.AddNewPermission(permission.CommandID);
                }
            }


            if (clippedObject is StaticRole)
            {
                foreach (StaticRoleStaticRole staticRoleStaticRoleItem in clippedObject.StaticRoles)
                {
                    if (!StaticRoles.Contains(staticRoleStaticRoleItem.ContainedStaticRoleID))
                    {
                        StaticRoles.AddNewStaticRoleStaticRole(this.ID, staticRoleStaticRoleItem);

                    }
                }
                var clippedStaticRole = clippedObject as StaticRole;
                foreach (StaticRoleUserAccount userItem in clippedStaticRole.UserAccounts)
                {
                    if (!UserAccounts.Contains(userItem.ID))
                    {
                        UserAccounts.AddNewUserAccount(this.ID, userItem);

                    }
                }
            }
        }

        /// <summary>
        /// True only when all three editable collections are empty; effective permissions are not
        /// counted.
        /// </summary>
        public bool IsSafeToDelete
        {
            get
            {
                if (mPermissionCollection.Count > 0 ||
                    mStaticRoleCollection.Count > 0 ||
                    mUserAccountCollection.Count > 0)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsDynamic
        {
            get { return false; }
        }

        public string GroupName
        {
            get
            {
                return this.mName;
            }
            set
            {
                // Same behavior as the Name setter, and it also notifies under "Name".
                if (Name != value)
                {
                    mName = value;
                    MarkDirtyNotify("Name", mName);
                }
            }
        }

        public string GroupDescription
        {
            get
            {
                return this.Description;
            }
            set
            {
                this.Description = value;
            }
        }

        public PermissionCollection DirectlyAssignedPermissions
        {
            get
            {
                return this.Permissions;
            }
            set
            {
                this.Permissions = value;
            }
        }


        /// <summary>
        /// Copies only the editable scalar fields. Creator, created date and the child collections
        /// are left as they are, and a non-StaticRole argument is ignored.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            StaticRole db = dbObj as StaticRole;

            if (db != null)
            {
                mName = db.Name;
                mDescription = db.Description;
                mSortOrder = db.SortOrder;
                mIsVisible = db.IsVisible;
                mIsSystem = db.IsSystem;
                mMapsToADGroup = db.MapsToADGroup;
            }
        }

        private void ResetXpoSecurityCache()
        {
            // Skipped when no cache service is registered or the object is invalid.
            if (XpoDataPortalCacheLocator.Service != null && IsValid)
            {
                XpoDataPortalCacheLocator.Service.ClearSecurity(ServerConnectionRetriever.GetConnection(ConnectionID));
            }
        }
	}
	#endregion
}
