#region Using directives

using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;

using Csla;
using Csla.Core;
using Csla.Validation;
using Csla.Data;

using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Attributes;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    #region ManagedListItemBase class

	/// <summary>
	/// Base class for all ListItems (reference/lookup tables).
	/// Supports both flat and hierarchical objects.
	/// Only supports a single text field, Name (for hierarchical objects the field 
	/// Path is also supported).
	/// </summary>
	/// <typeparam name="T">Type of the item.</typeparam>
	[Serializable]
	[IsFactoryObject(true)]
	abstract public class ManagedListItemBase<T> : BacchusAuditableBase<T>, IEditableReferenceItem, IReferenceItem, IBacchusGenericBusinessBase, ISecurable
		where T : ManagedListItemBase<T>
	{
		#region Internal Variables

		/// <summary>
		/// If True, the item has children.
		/// </summary>
		protected Boolean mHasChildren;

		/// <summary>
		/// Field length.
		/// </summary>
		protected const int NameLength = 200;

		/// <summary>
		/// If True, the item is treated as hierarchical.
		/// </summary>
		protected Boolean mIsHierarchical = true;

		/// <summary>
		/// The Name of the item (required).
		/// </summary>
		protected String mName = String.Empty;

		/// <summary>
		/// Full path for location (hierarchical items only).
		/// </summary>
		protected String mCalculatedPath = String.Empty;

		/// <summary>
		/// Date of creation.
		/// </summary>
		protected SmartDate mDateCreated = new SmartDate(true);

		/// <summary>
		/// The ID of the person who created the object.
		/// </summary>
		protected Int32 mCreatedByPersonID = -1;

		/// <summary>
		/// If True, item should be visible to the user.
		/// </summary>
		protected Boolean mIsVisible = true;

		/// <summary>
		/// If true (default behaviour), children will be deleted with their parent.
		/// </summary>
		protected Boolean mDeleteChildren = true;
		/// <summary>
		/// If true, deleting an item first checks for references; items still in use are hidden
		/// instead of deleted.
		/// </summary>
		protected Boolean mCheckForReferences = true;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="isHierarchical">Indicates if the item should be treated as Hierarchical</param>
		protected ManagedListItemBase(Boolean isHierarchical)
		{
			this.mIsHierarchical = isHierarchical;
		}

		protected ManagedListItemBase()
			: this(true)
		{
		}

		#endregion

		#region IReferenceItem Members
		/// <summary>
		/// The Name of the item (required).
		/// </summary>
		public String Name
		{
			get
			{
				return this.mName;
			}
			set
			{
				if ((value != this.mName))
				{
					this.mName = value;
					this.PropertyHasChanged("Name");
				}
			}
		}

		/// <summary>
		/// Full path for location (hierarchical items only).
		/// </summary>
		[Visibility(VisibilityTargets.GridOnly)]
		public String FullName
		{
			get
			{
				if (this.IsHierarchical)
				{
					return this.mCalculatedPath;
				}
				return this.mName;
			}
		}

		/// <summary>
		/// Copies the values of the given item into this item.
		/// </summary>
		public virtual void ApplyValues(IReferenceItem fromItem)
		{
			if (fromItem == null)
				throw new ArgumentNullException("fromItem");

			this.mName = fromItem.Name;
			this.SetParentID(fromItem.ParentID);
			this.mCalculatedPath = fromItem.FullName;
			this.mIsHierarchical = fromItem.IsHierarchical;
			this.mHasChildren = fromItem.HasChildren;
		}

		/// <summary>
		/// Full path for location (hierarchical items only).
		/// </summary>
		public string CalculatedPath
		{
			get
			{
				return this.mCalculatedPath;
			}
			set
			{
				this.mCalculatedPath = value;
			}
		}

		/// <summary>
		/// Date of creation.
		/// </summary>
		public String DateCreated
		{
			get
			{
				return this.mDateCreated.Text;
			}
		}

		/// <summary>
		/// The ID of the person who created the object.
		/// </summary>
		[Visibility(VisibilityTargets.GridOnly)]
		public Int32 CreatedByPersonID
		{
			get
			{
				return this.mCreatedByPersonID;
			}
		}

		/// <summary>
		/// If True, item should be visible to the user.
		/// </summary>
		[Visibility(VisibilityTargets.GridOnly)]
		public Boolean IsVisible
		{
			get
			{
				return this.mIsVisible;
			}
			set
			{
				if ((value != this.mIsVisible))
				{
					this.mIsVisible = value;
					this.PropertyHasChanged("IsVisible");
				}
			}
		}

		/// <summary>
		/// Indicates if this type of object should be treated as Hierarchical
		/// </summary>
		public virtual Boolean IsHierarchical
		{
            get { return this.mIsHierarchical; }
		}

		/// <summary>
		/// If True, the item has children.
		/// </summary>
		public Boolean HasChildren
		{
			get
			{
				return this.mHasChildren;
			}
		}

		public void DeleteWithChildren()
		{
			Delete();
		}

		public void DeletePromoteChildren()
		{
			Delete();
			// Set after Delete() so the delete runs with children promoted to this item's parent
			// instead of removed; DeleteWithChildren leaves the default of true.
			mDeleteChildren = false;
		}

		#endregion

		#region General methods

		#region SelectProperties

		/// <summary>
		/// Build a FieldCollection with all properties (columns) to be read from the database.
		/// </summary>
		/// <param name="listItemName">Database object being queried.</param>
		/// <returns>FieldCollection with all properties (columns) to be read from the database.</returns>
		protected static FieldCollection GetSelectProperties(string listItemName, Boolean isHierarchical)
		{
			FieldCollection fields = new FieldCollection();

			fields.Add(new Field(String.Format("{0}.ID", listItemName)));

			if (!isHierarchical)
			{
				// Flat lists are sorted by Name; hierarchical lists are sorted by CalculatedPath.
				fields.Add(new Field(String.Format("{0}.Name", listItemName), Order.FirstAscending));
			}
			else
			{
				fields.Add(new Field(String.Format("{0}.Name", listItemName)));
			}

			fields.Add(new Field(String.Format("{0}.CreatedByPersonID", listItemName)));
			fields.Add(new Field(String.Format("{0}.DateCreated", listItemName)));
			fields.Add(new Field(String.Format("{0}.IsVisible", listItemName)));
			fields.Add(new Field(String.Format("{0}.Version", listItemName)));

			if (isHierarchical)
			{
				fields.Add(new Field(String.Format("{0}.ParentID", listItemName)));
				fields.Add(new Field(String.Format("{0}.CalculatedPath", listItemName), Order.FirstAscending));
			}

			return fields;
		}
		#endregion

		#region ProcessChildren

		/// <summary>
		/// Deletes all children from ListItem hierarchy (Deep First, Hierarchical traversing).
		/// </summary>
		/// <param name="item"></param>
		protected void ProcessChildren(HierarchicalItem item)
		{
			// Children are processed before their parent (depth first), so a descendant's row is
			// handled before the row it hangs from.
			for (HierarchicalItem child = item.FirstChild; child != null; child = child.NextSibling)
			{
				this.ProcessChildren(child);
			}
			// The item itself is skipped here because its own row is deleted later by
			// DoDeleteUpdate; only descendants are deleted or hidden.
			if ((item.ID != this.ID))
			{
				// A child that still has references is hidden rather than deleted, so rows that
				// point to it stay valid.
				if (item.CanDelete)
				{
					DatabaseHelper.ExecuteNonQuery(this.DeleteSProcName, ConnectionFactory.GetParameter("ID", item.ID), this.ConnectionID);
				}
				else
				{
					DatabaseHelper.ExecuteNonQuery(this.HideSProcName, ConnectionFactory.GetParameter("ID", item.ID), this.ConnectionID);
				}
				this.AddUpdatedObject(item.ID);
			}
		}
		#endregion

		#region Fetch methods

		/// <summary>
		/// Fetch the object.
		/// </summary>
		/// <param name="criteria">Criteria object.</param>
		protected override void DataPortal_Fetch(object criteria)
		{
			PathCriteria pathCriteria = criteria as PathCriteria;

			if (pathCriteria != null)
			{
				this.FetchByPath(pathCriteria.mPath);
			}
			else
			{
				this.Fetch(((DefaultCriteria)(criteria)).ID);
			}
		}

        protected virtual void FetchByPath(string path)
		{
			Collection<IDataParameter> parameters = new Collection<IDataParameter>();
			parameters.Add(ConnectionFactory.GetParameter("Path", path, String.Empty));

			String selectByPathProcName = String.Format("Select{0}ByPath",this.DBAlias);
			
			using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(selectByPathProcName, parameters, ConnectionID)))
			{
				if (reader.Read())
				{
					this.Fetch(reader,true);
				}
				else
				{
					// No row matches the path: the ID is set to -1 to mark the item as not found
					// instead of throwing.
					this.SetID(-1);
				}
			}
		}


        /// <summary>
        /// Load ManagedListItem from database
        /// </summary>
        /// <param name="reader">SafeDataReader</param>
        /// <param name="textBased">Indicates if database related or loaded from off-line files</param>
		protected override void Fetch(SafeDataReader reader, Boolean textBased)
		{
			if (textBased)
			{
				SetID(reader.GetInt32("ID"));
				this.mName = reader.GetString("Name");
				this.mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
				this.mDateCreated = reader.GetSmartDate("DateCreated", this.mDateCreated.EmptyIsMin);
				this.mIsVisible = reader.GetBoolean("IsVisible");
				// The row version is copied as 8 bytes into VersionString, so the column must hold
				// at least 8 bytes.
				reader.GetBytes("Version", 0, this.VersionString, 0, 8);

				if (this.IsHierarchical)
				{
					SetParentID(reader.GetInt32("ParentID"));
					this.mCalculatedPath = reader.GetString("CalculatedPath");
				}
			}
			else
			{
				this.SetID(reader.GetInt32(0));
				this.mName = reader.GetString(1);
				this.mCreatedByPersonID = reader.GetInt32(2);
				this.mDateCreated = reader.GetSmartDate(3, this.mDateCreated.EmptyIsMin);
				this.mIsVisible = reader.GetBoolean(4);
				reader.GetBytes(5, 0, this.VersionString, 0, 8);

				if (this.IsHierarchical)
				{
					SetParentID(reader.GetInt32(6));
					this.mCalculatedPath = reader.GetString(7);
				}
			}
			// Flat items use the name as their path and have no parent (-1), so FullName and
			// parent checks behave the same for both kinds.
			if (!this.IsHierarchical)
			{
				this.mCalculatedPath = this.mName;
				SetParentID(-1);
			}

            base.Fetch(reader, textBased);

			this.AfterFetch();
		}

        /// <summary>
        /// Apply security rules to loaded object
        /// </summary>
		protected override void ApplySecurity()
		{
			// Gives everyone access by default.
			this.mCanView = true;
		}

        protected override void CopyValuesFrom(T dbObj)
		{
			if (dbObj != null)
			{
				this.mName = (dbObj).Name;
				this.SetParentID((dbObj).ParentID);
				this.mCalculatedPath = (dbObj).CalculatedPath;
				this.mIsVisible = (dbObj).IsVisible;
				this.mHasChildren = (dbObj).HasChildren;
			}
		}
		#endregion

		#region Insert, Update, and Delete methods
		protected override void DoBeforeUpdate(UpdateEventArgs args)
		{
            if (IsDeleted)
			{
                if (mCheckForReferences)
                {
                    CheckReferences(args);
                }

				// Deleting does not fill in creation defaults or run validation, so an item with
				// an invalid name can still be deleted.
				args.AssignServerDefaults = false;
				args.CheckRules = false;
			}

	        base.DoBeforeUpdate(args);
		}
                
        protected virtual void CheckReferences(UpdateEventArgs args)
        {
            if (IsDeleted)
            {
                ReferenceChecker checker = new ReferenceChecker();
                Boolean hasReferences = false;
                if (this.IsHierarchical)
                {
                    HierarchicalItem item = checker.CheckHierarchicalItem(DBAlias, this.ID);
                    hasReferences = (item.CanDelete != true);

                    if (mDeleteChildren)
                    {
                        ProcessChildren(item);
                    }
                }
                else
                {
                    hasReferences = checker.FlatItemHasReferences(DBAlias, ID);
                }

                // The item is in use: it is turned into a hidden, undeleted item, so the save runs
                // as a modify and not a delete, and its children are left untouched.
                if (hasReferences)
                {
                    this.mIsVisible = false;
                    this.SetUnDeleted();
                    this.mUpdateChildren = false;
                }
            }
        }

        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
			base.DoInsertUpdate(args);

			args.AddEvent(this.GetType().Name, "Added");
			// The parent is refreshed after an insert because it may now have children; -1 means
			// no parent.
			if (this.ParentID > -1)
			{
				this.AddUpdatedObject(this.ParentID);
			}
        }

        protected override void DoModifyUpdate(UpdateEventArgs args)
        {
			DatabaseHelper.ExecuteScalar(UpdateSProcName, GetParametersCollection(BusinessBaseUpdateType.Modify), this.ConnectionID);

			if (this.IsHierarchical)
			{
				// After a move to a new parent, visibility is recomputed from the new parent
				// without forcing; only a visible item needs this, since a hidden one stays
				// hidden.
				if (this.ParentID > -1 && args.ServerObject.ParentID != ParentID)
				{
					if (this.mIsVisible)
					{
						this.UpdateAndCascadeVisibility(this.ParentID, false);
					}
					this.AddUpdatedObject(this.ParentID);
				}
				else if ((((T)args.ServerObject).IsVisible != this.mIsVisible))
				{
					this.UpdateAndCascadeVisibility(this.ID, true);
				}
			}
        }

        protected override void DoDeleteUpdate(UpdateEventArgs args)
        {
			// Promote mode: every direct child is moved to this item's parent before this row is
			// deleted, so no child is left pointing at a deleted parent.
			if (this.IsHierarchical && !this.mDeleteChildren)
			{
				String listChildrenSQL = SQLBuilder.BuildSql(this.FetchContext, 
					new SimpleCondition(String.Format("{0}.ParentID", this.FetchContext), Operator.Equal, this.ID),
					new String[] { String.Format("{0}.ID", this.FetchContext) });

				// The child IDs are read fully and the reader closed before any promote call runs,
				// so only one reader is open on the connection at a time.
				SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(CommandType.Text, listChildrenSQL, this.ConnectionID));
				ArrayList children = new ArrayList();

				try
				{
					while (reader.Read())
					{
						children.Add(reader.GetInt32(0));
					}
				}
				finally
				{
					reader.Close();
				}

				foreach (Int32 childID in children)
				{
					Collection<IDataParameter> promoteParams = new Collection<IDataParameter>();
					promoteParams.Add(ConnectionFactory.GetParameter("ID", childID));
					promoteParams.Add(ConnectionFactory.GetParameter("ParentID", this.ParentID));
					SafeDataReader promotedItemsReader = new SafeDataReader(DatabaseHelper.ExecuteReader(this.PromoteSProcName, promoteParams, this.ConnectionID));

					try
					{
						while (promotedItemsReader.Read())
						{
							this.AddUpdatedObject(promotedItemsReader.GetInt32("ID"));
						}
					}
					finally
					{
						promotedItemsReader.Close();
					}
				}

			}
            // Runs in both modes; in cascade mode the descendants were already handled by
            // ProcessChildren during CheckReferences.
            DatabaseHelper.ExecuteNonQuery(this.DeleteSProcName, ConnectionFactory.GetParameter("ID", this.ID), this.ConnectionID);
            // The parent is reloaded because it may lose its last child and change HasChildren.
            this.AddUpdatedObject(this.ParentID);
        }

		protected void UpdateAndCascadeVisibility(int parentID, bool forceCascade)
		{
			Collection<IDataParameter> visiblityParams = new Collection<IDataParameter>();
			visiblityParams.Add(ConnectionFactory.GetParameter("ParentID", parentID));			
			// Force true pushes the parent's visibility down to all descendants; the procedure
			// returns the IDs of the rows it changed.
			visiblityParams.Add(ConnectionFactory.GetParameter("Force", forceCascade, null));
			SafeDataReader updatedReader = new SafeDataReader(DatabaseHelper.ExecuteReader(this.UpdateVisibilitySProcName, visiblityParams, this.ConnectionID));

			try
			{
				while (updatedReader.Read())
				{
					this.AddUpdatedObject(updatedReader.GetInt32("ID"));
				}
			}
			finally
			{
				updatedReader.Close();
			}
		}

		#endregion Insert, Update, and Delete methods

		#region Validation

		/// <summary>
		/// Add common validation rules.
		/// </summary>
		protected override void AddClientSideRules()
		{
			// Name
			this.ValidationRules.AddRule(CommonRules.StringRequired, "Name");
			this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Name", NameLength));
		}

		/// <summary>
		/// Add common validation rules.
		/// </summary>
		protected override void AddServerSideRules()
		{
			// Name
            this.ValidationRules.AddServerRule(NameNotUniqueRule, "Name");
		}

		/// <summary>
		/// Checks if item with same name already exists, under the same condition.
		/// </summary>
		/// <param name="target">Bacchus BO.</param>
		/// <param name="e">Validation event arguments.</param>
		/// <returns>True if the object is valid.</returns>
		public static Boolean NameNotUniqueRule(Object target, RuleArgs e)
		{
			T item = (T)target;

			String description = String.Empty;
			Condition condition = null;

			if (item.IsHierarchical)
			{
				// Names only have to be unique among siblings with the same parent; flat items
				// must be unique across the whole table. The item's own ID is passed so it does
				// not count as a duplicate of itself.
				condition = ConditionUtils.GetUniqueNameAtLevelCondition(item.GetType().Name, item.Name.Trim(), item.ID, item.ParentID);
				description = Strings.SNameNotUniqueAtThisLevel;
			}
			else
			{
				condition = ConditionUtils.GetUniqueNameCondition(item.GetType().Name, item.Name.Trim(), item.ID);
				description = Strings.SNameNotUniqueInSystem;
			}

			RecordsCount count = RecordsCount.GetRecordsCount(condition, item.GetType().Name);

			if (count.Count > 0)
			{
				e.Description = description;
				return false;
			}

			return true;
		}
		#endregion

		#region Server-Side Defaults

		/// <summary>
		/// Init server side rules.
		/// </summary>
		protected override void AssignServerDefaults()
		{
			// -1 means the creator has not been set yet; only then is the current user filled in,
			// so an existing creator is never overwritten.
			if (this.mCreatedByPersonID == -1)
			{
				this.mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
			}

			if (this.mDateCreated.IsEmpty)
			{
				this.mDateCreated.Text = DateTime.Today.ToString("g");
			}

			base.AssignServerDefaults();
		}
		#endregion
		#endregion

		#region IReferenceItem Members

		/// <summary>
		/// Friendly name to be displayed in exception messages.
		/// </summary>
		public override String FriendlyName
		{
			get
			{
				return this.Name;
			}
		}

		#endregion

		#region GetManangedParameters

		protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
		{
            // Deletes use the base parameters (the key); the name and other fields are sent only
            // on insert and modify.
            if (updateType == BusinessBaseUpdateType.Delete)
            { return base.GetParametersCollection(updateType); }

            Collection<IDataParameter> parameters = new Collection<IDataParameter>();
            if (updateType == BusinessBaseUpdateType.Modify)
			{
				parameters.Add(ConnectionFactory.GetParameter("ID", this.ID));
			}
            // The name is trimmed before it is saved, the same way the uniqueness rule trims it,
            // so " A" and "A" count as the same name.
            parameters.Add(ConnectionFactory.GetParameter("Name", this.mName.Trim(), String.Empty));
            if (IsHierarchical)
            {
                parameters.Add(ConnectionFactory.GetParameter("ParentID", this.ParentID, -1));
            }
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameters.Add(ConnectionFactory.GetParameter("CreatedByPersonID", this.mCreatedByPersonID));
            }
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameters.Add(ConnectionFactory.GetParameter("DateCreated", this.mDateCreated.DBValue));
            }
			parameters.Add(ConnectionFactory.GetParameter("IsVisible", this.mIsVisible));
			return parameters;
		}

		#endregion

        #region IReferenceItem Members

        protected override void ReFetch()
		{
            Fetch(ID);
		}

        #endregion

		protected void AddUpdatedObject(Int32 updateID)
		{
			// The list holds no duplicates and never this item's own ID. Note that the check
			// compares keys only, not types.
			if (!this.UpdatedListContains(updateID) && updateID != this.ID)
			{
				UpdatedObject reloadUpdated = new UpdatedObject();
				reloadUpdated.UpdatedType = this.GetType();
				reloadUpdated.Key = updateID;
				this.UpdatedObjectsList.Add(reloadUpdated);
			}
		}

		private Boolean UpdatedListContains(Int32 id)
		{
			foreach (UpdatedObject updated in this.UpdatedObjectsList)
			{
				if (updated.Key.Equals(id))
				{
					return true;
				}
			}
			return false;
		}

		[Serializable]
		protected class PathCriteria : DefaultCriteria
		{
            public string mPath = String.Empty;

            public PathCriteria(String path, Type type) : base(-1, type)
            {
                this.mPath = path;
            }
		}

		#region Virtual Properties & Methods

		protected virtual string FetchContext
		{
			get
			{
				return this.GetType().Name;
			}
		}

		protected virtual string PromoteSProcName
		{
			get
			{
				return String.Format("Promote{0}ByPK",this.DBAlias);
			}
		}

		protected virtual string UpdateVisibilitySProcName
		{
			get
			{
				return String.Format("Update{0}VisibilityByParentID",this.DBAlias);
			}
		}

		protected virtual string HideSProcName
		{
			get
			{
				return String.Format("Hide{0}ByPK",this.DBAlias);
			}
		}

		public virtual Boolean CanDelete()
		{
			return true;
		}

		#endregion

        #region IReferenceItem Members

        public virtual Boolean UseDynamicKey
        {
            get { return false; }
        }

        #endregion

        #region IBacchusGenericBusinessBase
        int IBacchusGenericBusinessBase.EditLevel
        {
            get
            {
                return this.EditLevel;
            }
        }
        #endregion
    }
    #endregion
}
