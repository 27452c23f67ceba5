using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using Server = CSLA.Server;
using OblaVo.CommonInterfaces;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    /// <summary>
    /// UserStaticRole Business Class. Inherits from <see cref="BacchusBusinessBase"/>.
    /// </summary>
    [Serializable()]
    [AuditLogFriendlyName("Name")]
    public class UserStaticRole : BacchusBusinessBase
    {
        #region Fields
        #region Local Variables
        private string mName = "";
        private string mDescription = "";
        private int mPersonID = -1;
        private int mStaticRoleID = -1;
        private SmartDate mCreatedDate = new SmartDate(true);
        private int mSortOrder = -1;
        private bool mIsVisible;
        private bool mIsSystem;
        private int mCreatedByPersonID = -1;
		private string mMapsToADGroup = "";
        #endregion
        #endregion

        #region Business Methods
        #region Public
        #endregion
        #region Private
        #endregion
        #region Internal
        #endregion
        #region Protected
				#region Criteria
				/// <summary>
				/// Object criteria.
				/// </summary>
				[Serializable()]
				private class Criteria : CriteriaBase
				{
					#region Structure
					/// <summary>
					/// Criteria structure.
					/// </summary>
					public int mID = -1;
					#endregion
					#region '[Structors]'
					/// <summary>
					/// Constructor.
					/// </summary>
					/// <param name="ID">ID</param>
					public Criteria (int ID) : base(typeof(UserStaticRole))
					{
						this.mID = ID;
					}
					#endregion
				}
				#endregion
        #endregion
        #endregion

        #region UI display properties
        /// <summary>
        /// Gets or sets the <i>PersonID</i> property.
        /// </summary>
        /// <value>The PersonID.</value>
        public int PersonID
        {
            get { return this.mPersonID; }
            set
            {
                if (value != this.mPersonID)
                {
                    this.mPersonID = value;
                    this.MarkDirtyNotify("PersonID", mPersonID);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <i>StaticRoleID</i> property.
        /// </summary>
        /// <value>The StaticRoleID.</value>
        public int StaticRoleID
        {
            get { return this.mStaticRoleID; }
            set
            {
                if (value != this.mStaticRoleID)
                {
                    this.mStaticRoleID = value;
                    this.MarkDirtyNotify("StaticRoleID", mStaticRoleID);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <i>Name</i> property.
        /// </summary>
        /// <value>The Name.</value>
        public string Name
        {
            get { return this.mName; }
            set
            {
                if (value != this.mName)
                {
                    this.mName = value;
                    this.MarkDirtyNotify("Name", mName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <i>Description</i> property.
        /// </summary>
        /// <value>The Description.</value>
        public string Description
        {
            get { return this.mDescription; }
            set
            {
                if (value != this.mDescription)
                {
                    this.mDescription = value;
                    this.MarkDirtyNotify("Description", mDescription);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <i>CreatedDate</i> property.
        /// </summary>
        /// <value>The CreatedDate.</value>
        public string CreatedDate
        {
            get { return this.mCreatedDate.Text; }
            set
            {
                if (value != this.mCreatedDate.Text)
                {
                    this.mCreatedDate.Text = value;
                    this.MarkDirtyNotify("CreatedDate", mCreatedDate);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <i>SortOrder</i> property.
        /// </summary>
        /// <value>The SortOrder.</value>
        public int SortOrder
        {
            get { return this.mSortOrder; }
            set
            {
                if (value != this.mSortOrder)
                {
                    this.mSortOrder = value;
                    this.MarkDirtyNotify("SortOrder", mSortOrder);
                }
            }
        }
        /// <summary>
        /// Gets or sets the <i>IsVisible</i> property.
        /// </summary>
        /// <value>The IsVisible.</value>
        public bool IsVisible
        {
            get { return this.mIsVisible; }
            set
            {
                if (value != this.mIsVisible)
                {
                    this.mIsVisible = value;
                    this.MarkDirtyNotify("IsVisible", mIsVisible);
                }
            }
        }
        /// <summary>
        /// Gets or sets the <i>IsSystem</i> property.
        /// </summary>
        /// <value>The IsSystem.</value>
        public bool IsSystem
        {
            get { return this.mIsSystem; }
            set
            {
                if (value != this.mIsSystem)
                {
                    this.mIsSystem = value;
                    this.MarkDirtyNotify("IsSystem", mIsSystem);
                }
            }
        }
        /// <summary>
        /// Gets or sets the <i>CreatedByPersonID</i> property.
        /// </summary>
        /// <value>The CreatedByPersonID.</value>
        public int CreatedByPersonID
        {
            get { return this.mCreatedByPersonID; }
            set
            {
                if (value != this.mCreatedByPersonID)
                {
                    this.mCreatedByPersonID = value;
                    this.MarkDirtyNotify("CreatedByPersonID", mCreatedByPersonID);
                }
            }
        }

		/// <summary>
		/// Gets or sets the <i>MapsToADGroup</i> property.
		/// </summary>
		/// <value>The mMapsToADGroup AD Group string.</value>
		public string MapsToADGroup
		{
            get { return this.mMapsToADGroup; }
            set
            {
                if (value != this.mMapsToADGroup)
                {
                    this.mMapsToADGroup = value;
                    this.MarkDirtyNotify("MapsToADGroup", mMapsToADGroup);
                }
            }
		}

        #endregion

        #region Factory Methods
        /// <summary>
        /// Private constructor, use the static NewUserStaticRole methods to create new object from scratch.
        /// </summary>
        private UserStaticRole()
        {
            //use factory methods and do not use direct creation.
            MarkAsChild();
        }

        private UserStaticRole(int ID) : this()
        {
            this.SetID(ID);
        }


        /// <summary>
        /// Factory method to create a new UserStaticRole.
        /// </summary>
        /// <returns>New UserStaticRole.</returns>
        public static UserStaticRole NewUserStaticRole()
        {
            return new UserStaticRole(Session2.NewID);
        }

        /// <summary>
        /// Factory method to return an existing UserStaticRole, loaded by criteria.
        /// </summary>
        /// <param name="ID">Criteria for UserStaticRole.</param>
        /// <returns>Existing UserStaticRole.</returns>
        public static UserStaticRole GetUserStaticRole(int ID)
        {
            return Session2.Instance().GetObject(new UserStaticRole.Criteria(ID)) as UserStaticRole;
        }

        /// <summary>
        /// Factory method to return an existing UserStaticRole, loaded by criteria.
        /// </summary>
        /// <param name="reader">Data for UserStaticRole.</param>
        /// <returns>Existing UserStaticRole.</returns>
        internal static UserStaticRole GetUserStaticRole(SafeDataReader reader)
        {
            UserStaticRole columnProperty = new UserStaticRole();
            // mark as child because this object is a child of a collection
            // also it will use a pre-exist reader from the collectionn class
            columnProperty.MarkAsChild();
            columnProperty.Fetch(reader);
            return columnProperty;
        }

        #endregion

        #region Server - Side 'DataPortal' methods
        /*
         * This is the server-side DataPortal method used to create a new object.
         * It is called by the server-side DataPortal.Create() method in BacchusBusinessBase.
         */
        /// <summary>
        /// Initializes a new UserStaticRole object.
        /// </summary>
        protected override void DataPortal_Create(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            this.SetID(crit.mID);
        }


        /// <summary>
        /// Loads a UserStaticRole object from the given SafeDataReader.
        /// </summary>
        /// <param name="reader">The SafeDataReader to use.</param>
        private void Fetch(SafeDataReader reader)
        {
            this.SetID(reader.GetInt32("ID"));
            this.mPersonID = reader.GetInt32("PersonID");
            this.mStaticRoleID = reader.GetInt32("StaticRoleID");
            this.mName = reader.GetString("Name");
            this.mDescription = reader.GetString("Description");
            this.mCreatedDate = reader.GetSmartDate("CreatedDate", mCreatedDate.EmptyIsMin);
            this.mSortOrder = reader.GetInt32("SortOrder");
            this.mIsVisible = reader.GetBoolean("IsVisible");
            this.mIsSystem = reader.GetBoolean("IsSystem");
            this.mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            this.mMapsToADGroup = reader.GetString("MapsToADGroup");

            // Keeps mOID in step with the loaded ID.
            this.mOID = this.ID;
            // Marking the object old after loading makes a later save update it rather than insert
            // it.
            this.MarkOld();
        }


        /// <summary>
        /// Persists a new UserStaticRole to Db.
        /// </summary>
        /// <param name="helper">An AdoHelper object</param>
        /// <param name="args">UpdateEventArgs and other info.</param>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // The link always takes the parent account's ID, overriding any PersonID set earlier.
            this.PersonID = args.Parent.ID;
            // Resolves the role ID from the name before the count and the insert use it.
            this.UpdateRoleID();
            //Only one User static role is allowed for the same user
            int count = (int)helper.ExecuteScalar(args.Transaction, "CountUserStaticRoles",
						new object[]{this.PersonID, this.StaticRoleID});
            // When a matching row already exists, nothing is written and no error is raised.
            if (count == 0)
                //if does not exist, then use Insert to persist new UserStaticRole
                base.DoInsertUpdate(helper, args);
        }

        /// <summary>
        /// Persists a modified UserStaticRole to Db.
        /// </summary>
        /// <param name="helper">An AdoHelper object</param>
        /// <param name="args">UpdateEventArgs and other info.</param>
        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            this.UpdateRoleID();
            base.DoModifyUpdate(helper, args);
        }

        #endregion

        #region Server-Side methods

        /// <summary>
        /// Override this method to place code to retrieve the equivalent ServerObject.
        /// </summary>
        /// <param name="parentServerObject">
        /// the ServerObject equivalent of this.Parent
        /// </param>
        /// <returns>The desired ServerObject</returns>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Finds the matching role on the server-side account by this role's ID; with no parent
            // it returns null.
            if (parentServerObject != null)
                return ((UserAccount)parentServerObject).StaticRoles.ItemByID(this.ID);
            else
                return null;
        }

        /// <summary>
        /// Check all the rules that might have a dalyed time to check.
        /// </summary>
        protected override void CheckDelayedRules()
        {
            base.CheckDelayedRules();
        }

        /// <summary>
        /// Validation rules for the object are added here
        /// </summary>
        protected override void CheckSimpleRules()
        {
            base.CheckSimpleRules();
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            ArrayList parameters = new ArrayList();
            // Only PersonID and StaticRoleID are persisted; the name, description and other fields
            // are display data from the role.
            parameters.Add(ConnectionFactory.GetParameter("@PersonID", mPersonID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("@StaticRoleID", mStaticRoleID, -1, "Sql"));
            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }

        /// <summary>
        /// Update the static role ID number according to its name when the name is available and the ID is -1
        /// </summary>
        private void UpdateRoleID()
        {
            // Runs only when there is a name and no role ID yet, opening its own connection
            // outside the save transaction. If no row matches, the ID stays negative.
            if (this.Name != string.Empty && this.StaticRoleID < 0)
            {
                using (IDbConnection cn = this.CreateConnection())
                {
                    cn.Open();
                    try
                    {
                        AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
                        using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, "SelectStaticRoleIDByName", new object[] { this.Name })))
                        {
                            try
                            {
                                if (reader.Read())
                                {
                                    // Writes the field directly, so the object is not marked dirty
                                    // and no notification is raised.
                                    this.mStaticRoleID = reader.GetInt32("ID");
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
        }

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(this.ID);
        }

        protected override void ReFetch()
        {
        }
        #endregion

        #region Misc
        public override string FriendlyName
        {
            get { return this.ID.ToString(); }
        }
        #endregion

        #region Overriden methods
        /// <summary>
        /// Equality is the person and role pair, not the ID, so two new objects for the same
        /// assignment are equal. This is what lets the collection's Add reject duplicates.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !obj.GetType().Equals(this.GetType()))
            {
                return false;
            }
            UserStaticRole temp = (UserStaticRole)obj;
            return (this.PersonID == temp.PersonID
                && this.StaticRoleID == temp.StaticRoleID);
        }
        public override int GetHashCode()
        {
            // The type name and both IDs, concatenated without a separator between the two IDs, so
            // that objects that are equal produce the same hash.
            return (this.GetType().Name + "/" + this.PersonID.ToString()
                + this.StaticRoleID.ToString()).GetHashCode();
        }
        #endregion
    }
}
