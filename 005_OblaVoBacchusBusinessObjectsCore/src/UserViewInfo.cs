/*
 * Represents one saved view: a name, an owner user ID, a module key and an ArrayList of view
 * settings stored serialized in the UserView table. Objects come from the session by ID, or by
 * module key through ModuleKeyCriteria to get that module's default view, or from a reader row
 * when a list loads them in the column order of GetSelectProperties. On save, a view named by
 * OverwriteID is deleted first, and inserts queue an "Added" event that lists of these views
 * listen for. Validation checks the name and the view settings. A server rule rejects a name
 * already used for the same view key unless that row is the one being overwritten.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Text;
using Csla.Validation;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Observer;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    #region UserViewInfo
    /// <summary>
    /// UserViewInfo (editable child object).<br/>
    /// </summary>
    [Serializable()]
    public class UserViewInfo : BacchusAuditableBase<UserViewInfo>
    {
        #region Static

        /// <summary>
        /// Carries only a module key, so DataPortal_Fetch takes the default-view-by-module path
        /// instead of the fetch by ID.
        /// </summary>
        [Serializable()]
        private class ModuleKeyCriteria : Csla.CriteriaBase
        {
            private ModuleKey mModuleKey;

            public ModuleKeyCriteria(ModuleKey moduleKey) : base(typeof(UserViewInfo))
            {
                mModuleKey = moduleKey;
            }

            public ModuleKey ModuleKey
            {
                get { return mModuleKey; }
            }
        }
        #endregion

        #region Member Variables
        
        private string mName = string.Empty;
        private int mUserID = -1;
        private ModuleKey mModuleKey;
        /// <summary>
        /// Holds the view settings as deserialized by ViewUtils; ViewKey reads its last element as
        /// the view's numeric key.
        /// </summary>
        private ArrayList mViewInfo;
        /// <summary>
        /// Holds the ID of an existing view that this one replaces on save; -1 means none.
        /// </summary>
        private int mOverwriteID = -1;
        /// <summary>
        /// Caches the result of ViewKey; int.MinValue means not computed yet, and assigning
        /// ViewInfo resets it to that.
        /// </summary>
        private int mKey = int.MinValue;

        #endregion

        #region Constructors

        protected UserViewInfo() 
        { 
            // Gives a new object a fresh ID; Fetch replaces it with the stored one.
            SetID(NewID); 
        }

        #endregion

        #region Properties

        #region Simple Properties

        [VisibilityAttribute(VisibilityTargets.AuditLog)]
        public virtual string Name
        {
            get { return mName; }
            set
            {
                if (!value.Equals(mName))
                {
                    mName = value;
                    PropertyHasChanged("Name");
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.AuditLog)]
        public virtual int UserID
        {
            get { return mUserID; }
            set
            {
                if (!value.Equals(mUserID))
                {
                    mUserID = value;
                    PropertyHasChanged("UserID");
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.AuditLog)]
        public ModuleKey ModuleKey
        {
            get { return mModuleKey; }
            set
            {
                if (!value.Equals(mModuleKey))
                {
                    mModuleKey = value;
                    PropertyHasChanged("ModuleKey");
                }
            }
        }
        
        [VisibilityAttribute(VisibilityTargets.AuditLog)]
        [AuditLogCustomComparison(typeof(ViewInfoComparer))]
        public virtual ArrayList ViewInfo
        {
            get { return mViewInfo; }
            set
            {
                // Compared by reference, so changing items inside the same ArrayList neither
                // resets the cached key nor raises a change.
                if (!ReferenceEquals(value, mViewInfo))
                {
                    mViewInfo = value;
                    mKey = int.MinValue;
                    PropertyHasChanged("ViewInfo");
                }
            }
        }

        /// <summary>
        /// Set without change notification; it only steers DeleteOverwrittenView and the uniqueness
        /// rule.
        /// </summary>
        public virtual int OverwriteID
        {
            get { return mOverwriteID; }
            set { mOverwriteID = value; }
        }

        /// <summary>
        /// Parses the last ViewInfo element as an int and caches it: a list ending in "42" gives
        /// 42, one ending in "abc" gives -1, and a null ViewInfo gives -1. An empty list leaves the
        /// cache at int.MinValue, so that value is returned and the parse is tried again on the
        /// next read.
        /// </summary>
        public virtual int ViewKey
        {
            get
            {
                if (mKey == int.MinValue)
                {
                    if (mViewInfo == null) mKey = -1;
                    else if (mViewInfo.Count > 0)
                    {
                        string viewKeyString = mViewInfo[mViewInfo.Count - 1] as string;
                        try { mKey = int.Parse(viewKeyString); }
                        catch (FormatException) { mKey = -1; }
                    }
                }
                return mKey;
            }
        }
        
        #endregion

        #endregion

        #region Sprocs

        /// <summary>
        /// Lists the columns for list fetches. The ordinal branch of Fetch reads them in this same
        /// order, ID at 0 through Version at 5, so both must change together.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            FieldCollection fields = new FieldCollection();
            fields.Add(new Field("UserView.ID", Order.Ascending));
            fields.Add(new Field("UserView.Name"));
            fields.Add(new Field("UserView.UserID"));
            fields.Add(new Field("UserView.ModuleKey"));
            fields.Add(new Field("UserView.ViewInfo"));
            fields.Add(new Field("UserView.Version"));
            return fields;
        }
        #endregion

        #region Factory Methods

        public static UserViewInfo NewUserViewInfo()
        {
            return new UserViewInfo();
        }

        public static UserViewInfo GetUserViewInfo(int ID)
        {
            return Session.Instance().GetObject(new DefaultCriteria(ID, typeof(UserViewInfo))) as UserViewInfo;
        }

        /// <summary>
        /// Fetches through ModuleKeyCriteria, which DataPortal_Fetch routes to the
        /// SelectDefaultUserViewByModuleKey lookup.
        /// </summary>
        public static UserViewInfo GetDefaultUserViewInfo(ModuleKey moduleKey)
        {
            return Session.Instance().GetObject(new ModuleKeyCriteria(moduleKey)) as UserViewInfo;
        }

        /// <summary>
        /// Used by UserViewInfosList to build an item from a list row, reading columns by position.
        /// </summary>
        internal static UserViewInfo GetUserViewInfo(Csla.Data.SafeDataReader reader)
        {
            UserViewInfo result = new UserViewInfo();
            result.Fetch(reader, false);
            return result;
        }

        #endregion

        #region Data Access
        /// <summary>
        /// DefaultCriteria means a fetch by ID in the base class; any other criteria is cast to
        /// ModuleKeyCriteria.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            if (criteria is DefaultCriteria)
                base.Fetch(((DefaultCriteria)criteria).mID);
            else Fetch(((ModuleKeyCriteria)criteria).ModuleKey);
        }

        private void Fetch(ModuleKey moduleKey)
        {
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();
            parameters.Add(ConnectionFactory.GetParameter("ModuleKey", (int)moduleKey, -1, "Sql"));
            using (Csla.Data.SafeDataReader reader = new Csla.Data.SafeDataReader(DatabaseHelper.ExecuteReader("SelectDefaultUserViewByModuleKey", parameters, ConnectionID)))
            {
                // Only the first row is read; with no row the object keeps its new ID and default
                // values.
                if (reader.Read())
                    Fetch(reader, true);
            }
        }
        /// <summary>
        /// When textBased is true, columns are read by name; when false, by position in
        /// GetSelectProperties order. The row version's 8 bytes go into VersionString before the
        /// base class reads its own columns.
        /// </summary>
        protected override void  Fetch(Csla.Data.SafeDataReader reader, bool textBased)
        {
          
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
                mName = reader.GetString("Name");
                mUserID = reader.GetInt32("UserID");
                mModuleKey = (ModuleKey)reader.GetInt32("ModuleKey");
                mViewInfo = ViewUtils.DeserializeViewInfo(reader.GetString("ViewInfo"));
                reader.GetBytes("Version", 0, VersionString, 0, 8);
            }
            else
            {
                SetID(reader.GetInt32(0));
                mName = reader.GetString(1);
                mUserID = reader.GetInt32(2);
                mModuleKey = (ModuleKey)reader.GetInt32(3);
                mViewInfo = ViewUtils.DeserializeViewInfo(reader.GetString(4));
                reader.GetBytes(5, 0, VersionString, 0, 8);
            }
            base.Fetch(reader, textBased);
        }

        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
            // The overwritten view is deleted before the base insert. Then an "Added" event is
            // queued under the type name, which is the channel UserViewInfosList subscribes to.
            DeleteOverwrittenView();
            base.DoInsertUpdate(args);
            args.AddEvent(GetType().Name, "Added");
        }

        protected override void DoModifyUpdate(UpdateEventArgs args)
        {
            DeleteOverwrittenView();
            base.DoModifyUpdate(args);
        }

        /// <summary>
        /// Deletes the row named by OverwriteID and records it in UpdatedObjectsList so the removal
        /// is reported with the save; it does nothing when OverwriteID is -1.
        /// </summary>
        private void DeleteOverwrittenView()
        {
            if (mOverwriteID != -1)
            {
                DatabaseHelper.ExecuteNonQuery("DeleteUserViewByPK", ConnectionFactory.GetParameter("ID", mOverwriteID, -1, "Sql"), ConnectionID);

                this.UpdatedObjectsList.Add(new UpdatedObject { UpdatedType = typeof(UserViewInfo), Key = mOverwriteID });
            }
        }

        /// <summary>
        /// Deletes use the base parameters. A modify adds ID first and an insert does not; both
        /// send ViewInfo serialized back to a string.
        /// </summary>
        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            Collection<IDataParameter> parameters = new Collection<IDataParameter>();
            if (updateType == BusinessBaseUpdateType.Modify)
                parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("Name", mName, string.Empty, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("UserID", mUserID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("ModuleKey", (int)mModuleKey, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("ViewInfo", ViewUtils.SerializeViewInfo(mViewInfo), string.Empty, "Sql"));
            return parameters;
        }

        /// <summary>
        /// A null source leaves the values as they are; ViewInfo takes the source's list reference,
        /// not a copy.
        /// </summary>
        protected override void CopyValuesFrom(UserViewInfo dbObj)
        {
            if (dbObj != null)
            {
                mName = dbObj.Name;
                mUserID = dbObj.UserID;
                mModuleKey = dbObj.ModuleKey;
                mViewInfo = dbObj.ViewInfo;
            }
        }
        #endregion

        #region Business Rules
        protected override void CheckDelayedRules()
        {
            // The name check queries the database, so it is added as a delayed server rule rather
            // than a simple one.
            ValidationRules.AddServerRule(NameNotUniqueRule, "Name");
            base.CheckDelayedRules();
        }

        protected override void CheckSimpleRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Name");
            // Name must be present and at most 200 characters; ViewInfo must not be null.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Name", 200));
            ValidationRules.AddRule(ViewInfoRequired, "ViewInfo");
            base.CheckSimpleRules();
        }

        /// <summary>
        /// Looks up a view with the same name and module, reading only the first row. It fails only
        /// when that row's view key equals this view's ViewKey and the row isn't the one being
        /// overwritten. For example, an existing row with ID 7 and key 3 blocks a new view with key
        /// 3 unless OverwriteID is 7.
        /// </summary>
        public static bool NameNotUniqueRule(object target, RuleArgs e)
        {
            UserViewInfo userView = (UserViewInfo)target;
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();
            parameters.Add(ConnectionFactory.GetParameter("ID", userView.ID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("Name", userView.Name, string.Empty, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("ModuleKey", (int)userView.ModuleKey, -1, "Sql"));
            using (Csla.Data.SafeDataReader reader = new Csla.Data.SafeDataReader(DatabaseHelper.ExecuteReader("SelectUserViewWithSameName", parameters, IdentityUtils.GetCurrentUserConnectionID())))
            {
                if (reader.Read())
                {
                    int existingViewID = reader.GetInt32("ID");
                    ArrayList existingViewInfo = ViewUtils.DeserializeViewInfo(reader.GetString("ViewInfo"));
                    int existingViewKey = int.Parse(existingViewInfo[existingViewInfo.Count - 1] as string);
                    if (existingViewKey == userView.ViewKey && existingViewID != userView.mOverwriteID)
                    {
                        e.Description = Strings.SViewNameNotUnique;
                        return false;
                    }
                }
            }
            return true;
        }

        public static bool ViewInfoRequired(object target, RuleArgs e)
        {
            UserViewInfo userView = (UserViewInfo)target;
            if (userView.ViewInfo == null)
            {
                e.Description = Strings.SViewInfoRequired;
                return false;
            }
            return true;
        }
        #endregion

        #region Utilities

        protected override void AssignServerDefaults()
        {
            // A view with no owner yet is given the current user before the base defaults run.
            if (mUserID == -1) mUserID = IdentityUtils.GetCurrentUserID();
            base.AssignServerDefaults();
        }

        #endregion

        #region Security

        /// <summary>
        /// Applies the security permissions for this Bacchus Object
        /// </summary>
        protected override void ApplySecurity()
        {
            // Viewing is permitted for every view, with no further check.
            mCanView = true;
        }
        #endregion

        #region Public
        protected override void ReFetch()
        {
            this.Fetch(ID);
        }

        public override string FriendlyName
        {
            get { return this.Name; }
        }

        protected override string DBAlias
        {
            get { return "UserView"; }
        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.UserView; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.None; }
        }
        #endregion
    }
    #endregion
}
