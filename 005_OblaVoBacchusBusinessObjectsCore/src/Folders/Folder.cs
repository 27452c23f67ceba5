/*
 * Acts as the abstract base for folder business objects, keeping the folder's persisted values in
 * protected fields whose setters call PropertyHasChanged only when the value differs. Fetch fills
 * those fields from a SafeDataReader either by column name, in which case the child collections
 * come from the reader's following result sets, or by ordinal position, in which case they are
 * fetched separately. GetParametersCollection turns the same fields into insert or modify
 * parameters after AssignServerDefaults has filled any missing creator, creation date and
 * category. CopyValuesFrom copies a cached instance's values into this one. Client rules check
 * name length and the search condition, and a server rule counts records to enforce a unique name
 * per folder type.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Reflection;

using OblaVo.ActiveObjects;
using OblaVo.Filters.Conditions;
using Csla;
using Csla.Data;
using Csla.Validation;

using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Core.Folders
{
	/// <summary>
	/// Provides a base class for all other types of folders in the bacchus system.
	/// </summary>
	[Serializable]
	public abstract class Folder<T> : BacchusCachableBase<T>, IFolder, IBacchusGenericBusinessBase, ISecurable
        where T : Folder<T>
	{
		#region H_Load

        /// <summary>
		/// Returns the folder name.
		/// </summary>
		protected string mName = string.Empty;

		/// <summary>
		/// Gets or sets the name of the folder.
		/// </summary>
        [Visibility(VisibilityTargets.Public|VisibilityTargets.Event)]
		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				// The value must not be null, because Equals is called on it; assigning the
				// current name again leaves the object unchanged and raises no change
				// notification.
				if (!value.Equals(mName))
				{
					mName = value;
					PropertyHasChanged("Name");
				}
			}
		}

		#endregion

		#region H_Load

		/// <summary>
		/// Returns the comment.
		/// </summary>
		protected string mComment = string.Empty;

		/// <summary>
		/// Gets or sets the comments.
		/// </summary>
        [Visibility(VisibilityTargets.Public|VisibilityTargets.Event)]
		public string Comment
		{
			get
			{
				return mComment;
			}
			set
			{
				if (!value.Equals(mComment))
				{
					mComment = value;
					PropertyHasChanged("Comment");
				}
			}
		}

		#endregion

		#region H_FolderCategoryID, H_FolderCategoryName

		/// <summary>
		/// Returns the category ID for this type of folder.
		/// </summary>
		protected int mFolderCategoryID = -1;

		/// <summary>
		/// Gets or sets a pointer to a folder category, thus specifying where the folder is to be stored.
		/// </summary>
        [DisplayFieldName("FolderCategoryName")]
        [ReferenceTypeName("FolderCategory")]
		public int FolderCategoryID
		{
			get
			{
				return mFolderCategoryID;
			}
			set
			{
				// Comparing against the stored ID means that setting the same category again does
				// not mark the folder as changed.
				if (!value.Equals(mFolderCategoryID))
				{
					mFolderCategoryID = value;
					PropertyHasChanged("FolderCategoryID");
				}
			}
		}

        /// <summary>
        /// Gets a cached value of the folder category name.
        /// </summary>
        [SystemKeyField("FolderCategoryID")]
        [Visibility(VisibilityTargets.Public|VisibilityTargets.Event)]
        public string FolderCategoryName
        {
            get
            {
                return mFolderCategoryName;
            }
        }

        /// <summary>
        /// Returns a cached value of the folder category name.
        /// </summary>
        protected string mFolderCategoryName = string.Empty;
		#endregion

		#region H_FolderStatus

		/// <summary>
		/// Returns the folder status.
		/// </summary>
		protected FolderStatus mFolderStatus = FolderStatus.Private;

		/// <summary>
		/// Gets or sets the folder status.
		/// </summary>
        [Visibility(VisibilityTargets.Public|VisibilityTargets.Event)]
		public FolderStatus FolderStatus
		{
			get
			{
				return mFolderStatus;
			}
			set
			{
				if (mFolderStatus != value)
				{
					mFolderStatus = value;
					PropertyHasChanged("FolderStatus");
				}
			}
		}

		#endregion

		#region H_FolderType

		/// <summary>
		/// Returns the type of folder.
		/// </summary>
		protected FolderType mFolderType = FolderType.Virtual;

		/// <summary>
		/// Gets the type of folder.
		/// </summary>
        [Visibility(VisibilityTargets.Public|VisibilityTargets.Event)]
		public FolderType FolderType
		{
			get
			{
				return mFolderType;
			}
		}

		#endregion

		#region H_CreatedByPersonID

		/// <summary>
		/// Returns a pointer to the person that created the folder.
		/// </summary>
		protected int mCreatedByPersonID = -1;

		/// <summary>
		/// Gets the ID of the person that created the folder.
		/// </summary>
        [Visibility(VisibilityTargets.Public|VisibilityTargets.Event)]
		public virtual int CreatedByPersonID
		{
			get
			{
				return mCreatedByPersonID;
			}
		}

		#endregion

		#region H_DateCreated

		/// <summary>
		/// Returns the date created.
		/// </summary>
		protected SmartDate mDateCreated = new SmartDate(true);

		/// <summary>
		/// Gets the date created.
		/// </summary>
        [Visibility(VisibilityTargets.Public|VisibilityTargets.Event)]
		public string DateCreated
		{
			get
			{
				return mDateCreated.Text;
			}
		}

		#endregion

		#region H_IsVisible

		/// <summary>
		/// Returns whether the folder is visible.
		/// </summary>
		protected bool mIsVisible = true;

        /// <summary>
        /// Gets or sets whether the folder is visible; like the other setters, it reports a change
        /// only when the flag actually flips.
        /// </summary>
        [Visibility(VisibilityTargets.Public|VisibilityTargets.Event)]
		public bool IsVisible
		{
			get
			{
				return mIsVisible;
			}
			set
			{
				if (!value.Equals(mIsVisible))
				{
					mIsVisible = value;
					PropertyHasChanged("IsVisible");
				}
			}
		}

		#endregion

		#region H_Condition, H_ViewInfo

		/// <summary>
		/// Returns the search condition.
		/// </summary>
		protected Condition mSearchCondition = null;

		/// <summary>
		/// Gets or sets the search condition.
		/// </summary>
        [Visibility(VisibilityTargets.Public|VisibilityTargets.Event)]
        [AuditLogCustomComparison(typeof(ConditionComparer))]
		public Condition SearchCondition
		{
			get
			{
				return mSearchCondition;
			}
			set
			{
				// This is a reference comparison, so a different Condition instance with equal
				// content still counts as a change, while editing the current instance in place
				// raises no notification.
				if (!Object.ReferenceEquals(value, mSearchCondition))
				{
					mSearchCondition = value;
					PropertyHasChanged("SearchCondition");
				}
			}
		}

        /// <summary>
        /// Returns the view info.
        /// </summary>
        protected ArrayList mViewInfo = null;

        /// <summary>
        ///  Gets or sets the view info.
        /// </summary>
        [Visibility(VisibilityTargets.Public|VisibilityTargets.Event)]
        [AuditLogCustomComparison(typeof(ViewInfoComparer))]
        public ArrayList ViewInfo
        {
            get
            {
                return mViewInfo;
            }
            set
            {
                // As with SearchCondition, only replacing the list with another instance raises a
                // change; adding to or removing from the existing ArrayList does not.
                if (!Object.ReferenceEquals(value, mViewInfo))
                {
                    mViewInfo = value;
                    PropertyHasChanged("ViewInfo");
                }
            }
        }
		#endregion

		#region H_CreatedByPersonName

		/// <summary>
		/// Holds the stored full name of the person that created this virtual folder.
		/// </summary>
		protected string mCreatedByPersonName = string.Empty;

		/// <summary>
		/// Read-only; it is filled only by Fetch, from the creator's full name column, or by
		/// CopyValuesFrom.
		/// </summary>
		public string CreatedByPersonName
		{
			get
			{
				return mCreatedByPersonName;
			}
		}

		#endregion

        #region H_LastModifiedDate

        /// <summary>
        /// AssignServerDefaults sets this to the current time on every call, so the stored value
        /// reflects the last save rather than any user input.
        /// </summary>
        protected SmartDate mLastModifiedDate = new SmartDate(true);

        public string LastModifiedDate
        {
            get
            {
                return mLastModifiedDate.Text;
            }
        }
        #endregion

        #region H_RegisterViewType

        /// <summary>
        /// Starts at -1 and is sent with -1 as the third GetParameter argument, the same pattern
        /// used for the other integer IDs.
        /// </summary>
        protected int mRegisterViewType = -1;

        public virtual int RegisterViewType
        {
            get
            {
                return mRegisterViewType;
            }
            set
            {
                // Unlike the other setters, this one raises PropertyHasChanged even when the new
                // value equals the current one.
                mRegisterViewType = value;
                PropertyHasChanged("RegisterViewType");
            }
        }
        #endregion

        /// <summary>
        /// Gets a condition that is only true if the name is not used by an other folder on the same level.
        /// </summary>
        /// <returns>A <b>Condition</b> object.</returns>
        public Condition GetUniqueFolderCondition()
        {
            // The name condition from ConditionUtils is built from the runtime type name, the
            // current name and this object's ID.
            Condition condition = ConditionUtils.GetUniqueNameCondition(GetType().Name, mName, ID);
            // Adding a FolderType equality makes the check apply only among folders of the same
            // type; for a class named VirtualFolder, the second condition reads
            // VirtualFolder.FolderType equal to (int)mFolderType.
            return new Conjunction(condition, new SimpleCondition(string.Format("{0}.FolderType", GetType().Name), Operator.Equal, (int)mFolderType));
        }

		/// <summary>
		/// Returns true for the fields that hold the folder's child collections.
		/// </summary>
		protected override bool IsCustomTypedField(FieldInfo field)
		{
			// This is an exact type match, so only fields declared with exactly these interface
			// types are treated as custom-typed; the two child collection fields below qualify.
			return field.FieldType == typeof(IFolderPublishedToItemsCollection)
				|| field.FieldType == typeof(IFolderRelatedObjectsCollection);
		}

		/// <summary>
		/// Copies the values of the passed folder to the folder.
		/// </summary>
		protected override void CopyValuesFrom(T dbObj)
		{
            // A null source leaves every field unchanged. FolderType and DateCreated are not
            // copied, so this object keeps its own values for those two.
            if (dbObj != null)
            {
                mName = dbObj.Name;
                mFolderCategoryID = dbObj.FolderCategoryID;
                mFolderCategoryName = dbObj.FolderCategoryName;
                mFolderStatus = dbObj.FolderStatus;
                mComment = dbObj.Comment;
                mSearchCondition = dbObj.SearchCondition;
                mViewInfo = dbObj.ViewInfo;
                mIsVisible = dbObj.IsVisible;
                mCreatedByPersonID = dbObj.CreatedByPersonID;
                mCreatedByPersonName = dbObj.CreatedByPersonName;
                // The date is carried across through its text form, so the source's SmartDate text
                // formatting is what gets parsed here.
                mLastModifiedDate.Text = dbObj.LastModifiedDate;
                mRegisterViewType = dbObj.RegisterViewType;
            }
		}

		protected override void AssignServerDefaults()
		{
			// -1 marks a creator that has not yet been set, so an existing creator is never
			// overwritten by whoever saves the folder later.
			if (mCreatedByPersonID == -1)
			{
				mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
			}

			if (mDateCreated.IsEmpty)
			{
				// DateTime.Today has no time part, so the stored text is the date at midnight in
				// the current culture's general "g" format.
				mDateCreated.Text = DateTime.Today.ToString("g");
			}

			// A category of -1 is replaced with 1, so an insert never sends an unset category.
			if (mFolderCategoryID == -1)
			{
				mFolderCategoryID = 1;
			}
            mLastModifiedDate.Date = DateTime.Now;

			// The base defaults run last, after this class has filled its own fields.
			base.AssignServerDefaults();
		}

		protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Deletes need only the base parameters, so none of the folder columns below are
			// added.
			if(updateType == BusinessBaseUpdateType.Delete) return base.GetParametersCollection(updateType);
			
			Collection<IDataParameter> parameters = new Collection<IDataParameter>();

			if (updateType == BusinessBaseUpdateType.Modify)
			{
				// The ID is sent only for Modify; an insert leaves ID assignment to the data
				// layer.
				parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1));
			}
            // Leading and trailing spaces are trimmed only in the stored parameter; mName itself
            // keeps them.
            parameters.Add(ConnectionFactory.GetParameter("Name", mName.Trim(), string.Empty));
			parameters.Add(ConnectionFactory.GetParameter("Comment", mComment, string.Empty));
			parameters.Add(ConnectionFactory.GetParameter("FolderCategoryID", mFolderCategoryID, -1));
			// Creator and creation date are sent only on Insert, so a Modify can never change
			// them.
			if (updateType == BusinessBaseUpdateType.Insert)
			{
				parameters.Add(ConnectionFactory.GetParameter("CreatedByPersonID", mCreatedByPersonID, -1));
				parameters.Add(ConnectionFactory.GetParameter("DateCreated", mDateCreated.DBValue));
			}
			parameters.Add(ConnectionFactory.GetParameter("IsVisible", mIsVisible));
			parameters.Add(ConnectionFactory.GetParameter("Status", (int)mFolderStatus, -1));
			parameters.Add(ConnectionFactory.GetParameter("FolderType", (int)mFolderType, -1));
			// The condition and view info are stored as serialized text, which Fetch turns back
			// into objects with the matching Deserialize calls.
			parameters.Add(ConnectionFactory.GetParameter("Condition", ConditionUtils.SerializeCondition(mSearchCondition)));
			parameters.Add(ConnectionFactory.GetParameter("ViewInfo", ViewUtils.SerializeViewInfo(mViewInfo), string.Empty));
            parameters.Add(ConnectionFactory.GetParameter("LastModified", mLastModifiedDate.DBValue));

            parameters.Add(ConnectionFactory.GetParameter("RegisterViewType", mRegisterViewType, -1));

			return parameters;
		}

		/// <summary>
		/// Returns Name, so any caption built from FriendlyName follows renames.
		/// </summary>
		public override string FriendlyName
		{
			get
			{
				return Name;
			}
		}

		#region H_GetDefines
        /// <summary>
        /// The column order here must match the ordinal reads in Fetch: ID is 0, the category name
        /// is 4, Version is 12, the creator's full name is 13, and RegisterViewType is 15.
        /// Inserting a field here without shifting those indexes would misread every later column.
        /// </summary>
        protected static FieldCollection GetSelectProperties(string folderTypeName)
		{
			FieldCollection properties = new FieldCollection();
			properties.Add(string.Format("{0}.ID", folderTypeName));
			properties.Add(string.Format("{0}.Name", folderTypeName));
			properties.Add(string.Format("{0}.Comment", folderTypeName));
			properties.Add(string.Format("{0}.FolderCategoryID", folderTypeName));
			properties.Add(string.Format("{0}.FolderCategoryID.Name", folderTypeName));
			properties.Add(string.Format("{0}.Status", folderTypeName));
			properties.Add(string.Format("{0}.FolderType", folderTypeName));
			properties.Add(string.Format("{0}.Condition", folderTypeName));
			properties.Add(string.Format("{0}.ViewInfo", folderTypeName));
			properties.Add(string.Format("{0}.CreatedByPersonID", folderTypeName));
			properties.Add(string.Format("{0}.DateCreated", folderTypeName));
			properties.Add(string.Format("{0}.IsVisible", folderTypeName));
			properties.Add(string.Format("{0}.Version", folderTypeName));
			properties.Add(string.Format("{0}.CreatedByPersonID.FullName", folderTypeName));
            properties.Add(string.Format("{0}.LastModified", folderTypeName));
            properties.Add(string.Format("{0}.RegisterViewType", folderTypeName));
			return properties;
		}
		#endregion

		#region H_GetProperties

		/// <summary>
		/// Holds the items published to this folder; Fetch replaces it on every load through one of
		/// the FetchPublishedToItems overloads.
		/// </summary>
		[Register("___ALL_EVENTS___")]
		protected IFolderPublishedToItemsCollection mPublishedToItemsCollection;

		/// <summary>
		/// Returns a collection of items that is published to.
		/// </summary>
		/// <remarks>
		/// This might be used by virtual and editable virtual folders to get access to the items that have been published to them.
		/// </remarks>
		public IFolderPublishedToItemsCollection FolderPublishedToItems
		{
			get
			{
				return mPublishedToItemsCollection;
			}
		}

		#region H_RelatedObjects

        [Register("___ALL_EVENTS___")]
		protected IFolderRelatedObjectsCollection mRelatedObjectsCollection = null;

        /// <summary>
        /// Virtual so that derived folders can supply the collection another way; the field behind
        /// it is filled only for folders of type Virtual.
        /// </summary>
        public virtual IFolderRelatedObjectsCollection FolderRelatedObjects
		{
			get
			{
				return mRelatedObjectsCollection;
			}
		}
		#endregion
		#endregion

		#region Data access

		#region DataPortal_Fetch
		#endregion

		#region H_Data Portal

		#region H_Select Methods

        /// <summary>
        /// The reader overloads read from a result set that Fetch has already advanced to, while
        /// the parameterless overloads used after an ordinal fetch must obtain the data themselves.
        /// </summary>
        protected abstract IFolderRelatedObjectsCollection FetchRelatedObjects(SafeDataReader reader);

        protected abstract IFolderPublishedToItemsCollection FetchPublishedToItems(SafeDataReader reader);

        protected abstract IFolderRelatedObjectsCollection FetchRelatedObjects();

        protected abstract IFolderPublishedToItemsCollection FetchPublishedToItems();

		#region H_Fetch

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			if (textBased)
			{
				// The named-column branch expects each column under the names used here, including
				// FolderCategoryName and CreatedByPersonName.
				SetID(reader.GetInt32("ID"));
				mName = reader.GetString("Name");
				mComment = reader.GetString("Comment");
				mFolderCategoryID = reader.GetInt32("FolderCategoryID");
				mFolderCategoryName = reader.GetString("FolderCategoryName");
				mFolderStatus = (FolderStatus)reader.GetInt32("Status");
				mFolderType = (FolderType)reader.GetInt32("FolderType");
				mSearchCondition = ConditionUtils.DeserializeCondition(reader.GetString("Condition"));
				mViewInfo = ViewUtils.DeserializeViewInfo(reader.GetString("ViewInfo"));
				mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
				mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
				mIsVisible = reader.GetBoolean("IsVisible");
				// Reads the eight version bytes into VersionString, which the base class holds.
				reader.GetBytes("Version", 0, VersionString, 0, 8);
				mCreatedByPersonName = reader.GetString("CreatedByPersonName");
                mLastModifiedDate = reader.GetSmartDate("LastModified", mLastModifiedDate.EmptyIsMin);
                mRegisterViewType = reader.GetInt32("RegisterViewType");

                // The named-column read is followed by result sets for the child collections,
                // which this call reads from the same reader.
                FetchChildCollectionsFromReader(reader);
			}
			else
			{
				// The positional branch relies on the column order defined by GetSelectProperties.
				SetID(reader.GetInt32(0));
				mName = reader.GetString(1);
				mComment = reader.GetString(2);
				mFolderCategoryID = reader.GetInt32(3);
				mFolderCategoryName = reader.GetString(4);
				mFolderStatus = (FolderStatus)reader.GetInt32(5);
				mFolderType = (FolderType)reader.GetInt32(6);
				mSearchCondition = ConditionUtils.DeserializeCondition(reader.GetString(7));
				mViewInfo = ViewUtils.DeserializeViewInfo(reader.GetString(8));
				mCreatedByPersonID = reader.GetInt32(9);
				mDateCreated = reader.GetSmartDate(10, mDateCreated.EmptyIsMin);
				mIsVisible = reader.GetBoolean(11);
				reader.GetBytes(12, 0, VersionString, 0, 8);
				mCreatedByPersonName = reader.GetString(13);
                mLastModifiedDate = reader.GetSmartDate(14, mLastModifiedDate.EmptyIsMin);
                mRegisterViewType = reader.GetInt32(15);

                // Ordinal reads come from lists without child result sets, so each folder loads
                // its children with separate fetches.
                FetchChildrenAfterListFetch();
			}
			// Subscriptions and AfterFetch run only after every field and child collection is set,
			// whichever branch ran.
			RegisterAndSubscribe();
			AfterFetch();
		}
		#endregion

        private void FetchChildrenAfterListFetch()
        {
            mPublishedToItemsCollection = FetchPublishedToItems();
            // For folders that are not Virtual, this path leaves any existing related-objects
            // collection untouched, whereas the reader path sets it to null.
            if (mFolderType == FolderType.Virtual)
            {
                mRelatedObjectsCollection = FetchRelatedObjects();
            }
        }

        protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
        {
            // The first NextResult moves to the published-items set. The second always runs, even
            // for non-virtual folders, so the stored query must always return both child sets in
            // this order.
            reader.NextResult();
            mPublishedToItemsCollection = FetchPublishedToItems(reader);
            reader.NextResult();
            if (mFolderType == FolderType.Virtual)
            {
                mRelatedObjectsCollection = FetchRelatedObjects(reader);
            }
            else
            {
                mRelatedObjectsCollection = null;
            }
        }
        #endregion

        #region H_Insert and Update Methods

        /// <summary>
        /// Overwritten to raise different update events.
        /// </summary>
        /// <param name="args">Update event arguments.</param>
        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
            // The base events are raised first, then an "Added" event keyed by the runtime type
            // name, such as VirtualFolder.
            base.DoInsertUpdate(args);
            args.AddEvent(GetType().Name, "Added");
        }
        #endregion
        #region DataPortal_Delete
        #endregion

        #region Update and Delete

        #region H_DataPortal_DeleteSelf
        #endregion

        #region H_UpdateCachedName
        #endregion

        #region H_Update
        #endregion

        #region H_DeleteFolder
        #endregion

        #region H_SaveFoldersTreeViewShortcuts
        #endregion

		#region H_DeleteBasic
		#endregion
		#endregion
		#endregion
		#endregion

        #region H_ReFetch

        protected override void ReFetch()
        {
            // Reloads this folder from the data store by its current ID, which replaces every
            // field, including the child collections.
            Fetch(ID);
        }
        #endregion

		#region H_AddBusinessRules

        #region H_AddClientSideRules

        protected override void AddClientSideRules()
        {
            // A name is required and limited to 200 characters, while Comment is capped by
            // LongTextLength from the base class.
            ValidationRules.AddRule(CommonRules.StringRequired, "Name");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Name", 200));
        
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Comment", LongTextLength));

            // The rule is tied to SearchCondition, but it only fails for Search folders, as
            // checked in ConditionRequired.
            ValidationRules.AddRule(ConditionRequired, "SearchCondition");

            base.AddClientSideRules();
        }
        #endregion

        #region H_AddServerSideRules

        protected override void AddServerSideRules()
        {
            // Uniqueness needs a database count, so it is added as a server rule rather than a
            // client rule.
            ValidationRules.AddServerRule(NameUniqueCheck, "Name");
            base.AddServerSideRules();
        }

	    private static bool NameUniqueCheck(Object target, RuleArgs e)
	    {
	        T folder = target as T;

            // The count uses GetUniqueFolderCondition against the table named after the runtime
            // type; even one matching record fails the rule and sets the not-unique message.
            RecordsCount rc = RecordsCount.GetRecordsCount(folder.GetUniqueFolderCondition(), target.GetType().Name);
	        if (rc.Count > 0)
	        {
	            e.Description = Strings.SFolderNameNotUnique;

	            return false;
	        }

	        return true;
	    }

        private static bool ConditionRequired(Object target, RuleArgs e)
        {
            T folder = target as T;
            // Only Search folders need a condition; other folder types pass even with none set.
            if (folder.FolderType == FolderType.Search && Condition.Null(folder.SearchCondition))
            {
                e.Description = Strings.SSearchFolderSearchCriteriaNotSpecified;

                return false;
            }

            return true;
        }
        #endregion
		#endregion

        /// <summary>
        /// Implemented explicitly, so EditLevel can be read through IBacchusGenericBusinessBase
        /// without widening access on the class itself.
        /// </summary>
        int IBacchusGenericBusinessBase.EditLevel
        {
            get
            {
                return base.EditLevel;
            }
        }
	}
}
