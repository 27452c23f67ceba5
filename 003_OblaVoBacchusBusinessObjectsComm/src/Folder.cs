/*
 * Folder is the shared base for persisted folder objects. Fetch fills the fields from one data
 * row, read by column name or by position, turns the stored search text and view text back into
 * objects, then loads the child collections through the two abstract hooks and registers to them.
 * Each setter except RegisterViewType marks the object dirty only when the value changes. When the
 * object is saved, AssignServerDefaults fills any unset creator, date and category, the rule
 * checks validate the name, comment and search condition, and GetParametersCollection builds SQL
 * parameters whose set depends on insert, modify or delete.
 */
using System;
using System.Collections;
using System.Data;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;

using Observer;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	#region FolderObjects
	[Serializable()]
	public abstract class Folder : BacchusCachableBase
	{
		/// <summary>
		/// The limit applies to the trimmed name in CheckSimpleRules, so a name of 203 characters
		/// that ends in three spaces passes, because it trims to 200.
		/// </summary>
		private const int							NameLength					= 200;
		private const int							CommentLength				= 2000;

		/// <summary>
		/// Name and comment start as empty strings, so the Trim calls in CheckSimpleRules have a
		/// string to work on for a new object.
		/// </summary>
		protected string					        mName				        = string.Empty;
		protected  string			                mComment			        = string.Empty;
        /// <summary>
        /// -1 means no category is chosen yet, and AssignServerDefaults replaces it with category
        /// 1.
        /// </summary>
        protected int                               mFolderCategoryID           = -1;
        protected string                            mFolderCategoryName         = string.Empty;
		protected FolderStatus						mFolderStatus				= FolderStatus.Private;
		protected FolderType						mFolderType					= FolderType.Virtual;
        protected Condition                         mSearchCondition;
		protected System.Collections.ArrayList		mViewInfo;
		/// <summary>
		/// -1 marks an unset creator, and AssignServerDefaults fills it with the current user's ID.
		/// </summary>
		protected int								mCreatedByPersonID			= -1;
		/// <summary>
		/// These dates are built with SmartDate(true), and Fetch passes their EmptyIsMin setting
		/// back to the reader so fetched empty values are handled the same way.
		/// </summary>
		protected SmartDate							mDateCreated				= new SmartDate(true);
		protected bool								mIsVisible					= true;
		protected string							mCreatedByPersonName		= string.Empty;
		protected SmartDate							mLastModifiedDate			= new SmartDate(true);
		protected int								mRegisterViewType			= -1;

		/// <summary>
		/// After Fetch this is null for any folder whose type is not Virtual, so code that uses it,
		/// such as DoUpdateChildCollections, must check for null.
		/// </summary>
		[AutoObserve()]
		[AutoDispose()]
		protected FolderRelatedObjectsCollection	mRelatedObjectsCollection;
		[AutoObserve()]
		[AutoDispose()]
		protected FolderPublishedToItemsCollection	mPublishedToItemsCollection;

		protected Folder() : base()
		{}

		#region Properties

		/// <summary>
		/// Fetch calls both hooks after all scalar fields are loaded and AfterFetch has run, so
		/// subclasses can use ID and FolderType inside them, and FetchRelatedObjects runs only for
		/// Virtual folders.
		/// </summary>
		protected abstract FolderRelatedObjectsCollection FetchRelatedObjects();
		protected abstract FolderPublishedToItemsCollection FetchPublishedToItems();

		// ----------------------------------------------------------------
		/// <summary>
		/// Gets the person name of the person who created the object
		/// </summary>
		public string CreatedByPersonName
		{
			get { return mCreatedByPersonName; }
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Gets the last modified date of the object
		/// </summary>
		public string LastModifiedDate
		{
			get {
				// The format is applied to the stored date on every read, before the Text is
				// returned.
				DateFormat.ApplyFormat(mLastModifiedDate);
				return mLastModifiedDate.Text;
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Gets or sets the register view type from which the object was upated
		/// </summary>
		public int RegisterViewType
		{
			get { return mRegisterViewType; }
			set 
			{
				mRegisterViewType = value;
				// Unlike the other setters, this one marks the object dirty and notifies on every
				// assignment, even when the value is the same.
				MarkDirtyNotify("RegisterViewType", mRegisterViewType);
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Sets or Gets Name
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Intrinsic)]
		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				// Only a real change marks the object dirty, so setting the same name again leaves
				// the object clean.
				if(value != mName)
				{
					mName = value;
					MarkDirtyNotify("Name", mName);
				}
			}
		}
		// ----------------------------------------------------------------
		/// <summary>
		/// Sets or Gets Comment
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Intrinsic)]
		public string Comment
		{
			get
			{
				return mComment;
			}
			set
			{
				if(value != mComment)
				{
					mComment = value;
					MarkDirtyNotify("Comment", mComment);
				}
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Sets or Gets FolderCategoryID
		/// </summary>
		public int FolderCategoryID
		{
			get
			{
				return mFolderCategoryID;
			}
			set
			{
				if(value != mFolderCategoryID)
				{
					mFolderCategoryID = value;
					MarkDirtyNotify("FolderCategoryID", mFolderCategoryID);
				}
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Gets FolderCategory Name
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Intrinsic)]
		[SystemKeyField("FolderCategoryID")]
		public string FolderCategoryName
		{
			get
			{
				return mFolderCategoryName;
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Sets or Gets FolderStatus
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Intrinsic)]
		public FolderStatus FolderStatus
		{
			get
			{
				return mFolderStatus;
			}
			set
			{
				if(mFolderStatus != value)
				{
					mFolderStatus = value;
					// The notification uses the name "Status", which matches the select field and
					// the @Status parameter, not the property name.
					MarkDirtyNotify("Status", mFolderStatus);
				}
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Gets FolderType
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Intrinsic)]
		public FolderType FolderType
		{
			get
			{
				return mFolderType;
			}
		}
		// ----------------------------------------------------------------
		/// <summary>
		/// Gets the ID of the person who created the object
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Intrinsic)]
		public int CreatedByPersonID
		{
			get { return mCreatedByPersonID; }
		}
		// ----------------------------------------------------------------
		/// <summary>
		/// Gets DateCreated
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Intrinsic)]
		public string DateCreated
		{
			get
			{
				return mDateCreated.Text;
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Sets or Gets IsVisible
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Intrinsic)]
		public bool IsVisible
		{
			get
			{
				return mIsVisible;
			}
			set
			{
				if(value != mIsVisible)
				{
					mIsVisible = value;
					MarkDirtyNotify("IsVisible", mIsVisible);
				}
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Sets or Gets SearchCondition
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Intrinsic)]
		[AuditLogCustomComparison(typeof(OblaVo.Bacchus.BusinessObjects.CommonTypes.ConditionComparer))]
		public Condition SearchCondition
		{
			get 
			{ 
				return mSearchCondition; 
			}
			set 
			{ 
				// This is a reference comparison: a new Condition instance with the same content
				// counts as a change, but a condition changed in place and assigned again does
				// not.
				if(value != mSearchCondition)
				{
					mSearchCondition = value;
					MarkDirtyNotify("SearchCondition", mSearchCondition);
				}
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Sets or Gets ViewInfo
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Intrinsic)]
		[AuditLogCustomComparison(typeof(OblaVo.Bacchus.BusinessObjects.CommonTypes.ViewInfoComparer))]
		public System.Collections.ArrayList ViewInfo
		{
			get 
			{ 
				return mViewInfo; 
			}
			set 
			{
				// This is a reference comparison, as with SearchCondition, so a list changed in
				// place and assigned again raises no notification.
				if(value != mViewInfo)
				{
					mViewInfo = value;
					MarkDirtyNotify("ViewInfo", mViewInfo);
				}
			}
		}

		// ----------------------------------------------------------------
		private Condition GetUniqueFolderCondition()
		{
			// The unique-name test is scoped to the concrete class name, and it only counts
			// folders that also have the same FolderType value. The object's own ID is passed as
			// well.
			return new Conjunction(ConditionUtils.GetUniqueNameCondition(this.GetType().Name, 
				mName, this.ID),
				new SimpleCondition(GetType().Name + ".FolderType", Operator.EqualTo, (int)mFolderType));
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Gets FolderPublishedToItems
		/// </summary>
		public virtual FolderPublishedToItemsCollection FolderPublishedToItems
		{
			get
			{
				return mPublishedToItemsCollection;
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Gets FolderRelatedObjects
		/// </summary>
		public virtual FolderRelatedObjectsCollection FolderRelatedObjects
		{
			get
			{
                return mRelatedObjectsCollection;
			}
		}
		#endregion

		#region  Get / Set Methods 
		// ----------------------------------------------------------------
		/// <summary>
		/// Returns the name of the folder as its friendly name
		/// </summary>
		public override String FriendlyName 												
		{
			// The folder name serves as the friendly name.
			get { return mName; }
		}
		#endregion

		#region Object Fetch / Update / Delete / Insert methods
        /// <summary>
        /// The order of these fields must match the positions read in Fetch's positional branch,
        /// from 0 for ID to 15 for RegisterViewType. Adding or moving a field here means changing
        /// those positions too.
        /// </summary>
        protected static FieldCollection GetSelectProperties(string folderTypeName)
        {
            FieldCollection fields = new FieldCollection();
            fields.Add(string.Format("{0}.ID", folderTypeName));
            fields.Add(string.Format("{0}.Name", folderTypeName));
            fields.Add(string.Format("{0}.Comment", folderTypeName));
            fields.Add(string.Format("{0}.FolderCategoryID", folderTypeName));
			// This path reaches the category's Name through the foreign key. The text-based branch
			// of Fetch reads it under the column name FolderCategoryName.
			fields.Add(string.Format("{0}.FolderCategoryID.Name", folderTypeName));
            fields.Add(string.Format("{0}.Status", folderTypeName));
            fields.Add(string.Format("{0}.FolderType", folderTypeName));
            fields.Add(string.Format("{0}.SearchCriteria", folderTypeName));
            fields.Add(string.Format("{0}.ViewInfo", folderTypeName));
            fields.Add(string.Format("{0}.CreatedByPersonID", folderTypeName));
            fields.Add(string.Format("{0}.DateCreated", folderTypeName));
            fields.Add(string.Format("{0}.IsVisible", folderTypeName));
            fields.Add(string.Format("{0}.Version", folderTypeName));
            fields.Add(string.Format("{0}.CreatedByPersonID.FullName", folderTypeName));
			fields.Add(string.Format("{0}.LastModified", folderTypeName));
			fields.Add(string.Format("{0}.RegisterViewType", folderTypeName));
			return fields;
		}

		/// <summary>
		/// When textBased is true, columns are read by name. Otherwise they are read by position,
		/// in the order that GetSelectProperties sets.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			if(textBased)
			{
				SetID(reader.GetInt32("ID"));
				mName				= reader.GetString("Name");
				mComment			= reader.GetString("Comment");
                mFolderCategoryID = reader.GetInt32("FolderCategoryID");
                mFolderCategoryName = reader.GetString("FolderCategoryName");
				mFolderStatus		= (FolderStatus)reader.GetInt32("Status");
				mFolderType			= (FolderType)reader.GetInt32("FolderType");
                // The search condition and view info are stored as strings and turned back into
                // objects here. GetParametersCollection turns them back into strings with the
                // matching Serialize calls.
                mSearchCondition	= ConditionUtils.DeserializeCondition(reader.GetString("SearchCriteria"));
                mViewInfo			= ViewUtils.DeserializeViewInfo(reader.GetString("ViewInfo"));
				mCreatedByPersonID	= reader.GetInt32("CreatedByPersonID");
				mDateCreated		= reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
				mIsVisible			= reader.GetBoolean("IsVisible");
				// Eight bytes of the row version are copied into VersionString, which is kept to
				// detect concurrent changes.
				reader.GetBytes("Version", 0, this.VersionString, 0, 8);
				mCreatedByPersonName= reader.GetString("CreatedByPersonName");
				mLastModifiedDate	= reader.GetSmartDate("LastModified", mLastModifiedDate.EmptyIsMin);
				mRegisterViewType	= reader.GetInt32("RegisterViewType");
			}
			else
			{
				SetID(reader.GetInt32(0));
				mName				= reader.GetString(1);
				mComment			= reader.GetString(2);
                mFolderCategoryID = reader.GetInt32(3);
                mFolderCategoryName = reader.GetString(4);
                mFolderStatus = (FolderStatus)reader.GetInt32(5);
                mFolderType = (FolderType)reader.GetInt32(6);
                mSearchCondition = ConditionUtils.DeserializeCondition(reader.GetString(7));
                mViewInfo = ViewUtils.DeserializeViewInfo(reader.GetString(8));
                mCreatedByPersonID = reader.GetInt32(9);
                mDateCreated = reader.GetSmartDate(10, mDateCreated.EmptyIsMin);
                mIsVisible = reader.GetBoolean(11);
                reader.GetBytes(12, 0, this.VersionString, 0, 8);
                mCreatedByPersonName = reader.GetString(13);
				mLastModifiedDate	= reader.GetSmartDate(14, mLastModifiedDate.EmptyIsMin);
				mRegisterViewType	= reader.GetInt32(15);
			}

			// AfterFetch runs before the child collections are loaded, so at that point they still
			// hold whatever they held before this fetch.
			AfterFetch();

			if(mFolderType == FolderType.Virtual)
			{
				// Only Virtual folders hold related objects. Any other type, such as Search, gets
				// null here.
				mRelatedObjectsCollection	= FetchRelatedObjects();
			}
			else
			{
				mRelatedObjectsCollection	= null;
			}
			// Published-to items are loaded for every folder type.
			mPublishedToItemsCollection	= FetchPublishedToItems();

			// Registration happens last, after both collection fields are assigned.
			RegisterToObjects();
		}

		// ------------------------------------------------------------------------------
		/// <summary>
		/// Called by the core system to manage child collections
		/// </summary>
		/// <param name="args">update event category object</param>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			// Each collection is updated with this folder as parent, and the null checks skip
			// collections that were never loaded.
			if(mRelatedObjectsCollection != null)
			{
				mRelatedObjectsCollection.Update(this, args);
			}
			if(mPublishedToItemsCollection != null)
			{
				mPublishedToItemsCollection.Update(this, args);
			}
		}

		// ------------------------------------------------------------------------------
		/// <summary>
		/// Insert or Update method called by the binder framework
		/// </summary>
		/// <param name="helper">ADO helper class to use</param>
		/// <param name="args">Event category object</param>
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// The base insert or update runs first, so the "Added" event is queued only if it does
			// not throw. The event is keyed by the concrete type name and is raised on both insert
			// and update.
			base.DoInsertUpdate(helper, args);
			
			// Now raise the Added event
			args.AddEvent(GetType().Name, "Added" );
		}

		// ----------------------------------------------------------
		/// <summary>
		/// Reloads data from the database
		/// </summary>
		protected override void ReFetch()
		{
			// This reloads the object by its current ID, which runs Fetch again and so reloads the
			// child collections too.
			Fetch(ID);
		}

		// ------------------------------------------------------------------------
		/// <summary>
		/// Determines access of the current user to the Object
		/// </summary>
		protected override void ApplySecurity()
		{
			// Every user can view any single folder. Which folders a user sees in lists is
			// narrowed by the query conditions built in FolderObjectsList.UpdateCriteria.
			mCanView = true;
		}

		// ------------------------------------------------------------------------
		/// <summary>
		/// Copies the property values of the object passed in to this object
		/// </summary>
		/// <param name="dbObj">object to copy values from</param>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			// Anything that is not a Folder is ignored without error. FolderType, ID and the child
			// collections are never copied.
			Folder copyFolder				= dbObj as Folder;
			if(copyFolder != null)
			{
				mName						= copyFolder.Name;
                mFolderCategoryID = copyFolder.FolderCategoryID;
                mFolderCategoryName = copyFolder.FolderCategoryName;
				mFolderStatus				= copyFolder.FolderStatus;
				mComment					= copyFolder.Comment;
				mSearchCondition			= copyFolder.SearchCondition;
				mViewInfo					= copyFolder.ViewInfo;
				mIsVisible					= copyFolder.IsVisible;
				mCreatedByPersonID			= copyFolder.CreatedByPersonID;
				mCreatedByPersonName		= copyFolder.CreatedByPersonName;
				// Dates are copied through their Text, so they take the text format of the source.
				// For LastModifiedDate, that is the format the getter applies.
				mDateCreated.Text			= copyFolder.DateCreated;
				mIsVisible					= copyFolder.IsVisible;
				mLastModifiedDate.Text		= copyFolder.LastModifiedDate;
				mRegisterViewType			= copyFolder.RegisterViewType;
			}
		}

		// ------------------------------------------------------------------------
		/// <summary>
		/// Business Rules which get checked before validation
		/// </summary>
		protected override void CheckDelayedRules()
		{
			// This counts the rows that match the unique-name condition, and any count above zero
			// breaks the NameNotUnique rule.
			RecordsCount rc = RecordsCount.GetRecordsCount(GetUniqueFolderCondition(), this.GetType().Name);
			BrokenRules.Assert("NameNotUnique", 
				"A Folder with this name already exists", "Name", rc.Count > 0);
			
			base.CheckDelayedRules();
		}
		
		// ----------------------------------------------------------------
		/// <summary>
		/// Business Rules which are checked during validation
		/// </summary>
		protected override void CheckSimpleRules()
		{
			// A name made only of whitespace trims to length 0 and fails this rule.
			BrokenRules.Assert("NoNameSpecified", "A Folder Name is required", "Name", mName.Trim().Length == 0);
			BrokenRules.Assert("NameLengthExceeded", 
				string.Format("The Name has exceeded the maximum length of {0}", NameLength), 
				"Name", mName.Trim().Length > NameLength);
			BrokenRules.Assert("CommentLengthExceeded", 
				string.Format("The Comment has exceeded the maximum length of {0}", CommentLength), 
				"Comment", mComment.Trim().Length > CommentLength);
			// Only Search folders need a condition. A Virtual folder with a null condition passes
			// this rule.
			BrokenRules.Assert("NoSearchCriteria", 
				"You must specify a Search Criteria for a Search Folder", "SearchCriteria", 
				mFolderType == FolderType.Search && Condition.Null(mSearchCondition));

			base.CheckSimpleRules();
		}

		// ------------------------------------------------------------------------
		/// <summary>
		/// Assigns application defaults
		/// </summary>
		protected override void AssignServerDefaults()
		{
			// Creator and creation date are filled only when unset, so saving an existing folder
			// keeps its original values.
			if(mCreatedByPersonID == -1)
			{
				mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
			}
			if(mDateCreated.IsEmpty)
			{
				// DateTime.Today has no time part, so the stored creation time is midnight of the
				// current day.
				mDateCreated.Text		= DateTime.Today.ToString("g");
			}
            if (mFolderCategoryID == -1)
            {
                mFolderCategoryID = 1; // the default Folder Category
            }
			// The last-modified date is set to the current time on every call, unlike the fields
			// above.
			mLastModifiedDate.Date	= DateTime.Now;
			base.AssignServerDefaults();
		}

		// ------------------------------------------------------------------------
		/// <summary>
		/// Returns the parameter array used to update/delete/insert the object in the database
		/// </summary>
		/// <param name="updateType">Method being called by framework (insert, update or delete)</param>
		/// <returns>array of parameter objects to use for data operation</returns>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// A delete uses only the base class parameters, and none of the folder's own fields.
			if(updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection (updateType);
			}

			ArrayList parameters = new ArrayList();
			
			// Only a modify sends @ID. An insert sends no ID parameter.
			if(updateType == BusinessBaseUpdateType.Modify)
			{
				parameters.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
			}

			//Set up the params for the insert or update
			parameters.Add(ConnectionFactory.GetParameter("@Name", mName.Trim(), string.Empty, "Sql"));
			// Name is sent trimmed, but Comment is sent as it is, with any surrounding whitespace
			// kept.
			parameters.Add(ConnectionFactory.GetParameter("@Comment", mComment, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@FolderCategoryID", mFolderCategoryID, -1, "Sql"));
			// Creator and creation date are sent only on insert, so later updates never change
			// them in the database.
			if(updateType == BusinessBaseUpdateType.Insert)
			{
				parameters.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
				parameters.Add(ConnectionFactory.GetParameter("@DateCreated", mDateCreated.DBValue, null, "Sql"));
			}
			parameters.Add(ConnectionFactory.GetParameter("@IsVisible", mIsVisible, null, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@Status", (int)mFolderStatus, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@FolderType", (int)mFolderType, -1, "Sql"));
			// The condition is turned into the same string form that Fetch reads back with
			// DeserializeCondition.
			parameters.Add(ConnectionFactory.GetParameter("@SearchCriteria", ConditionUtils.SerializeCondition(mSearchCondition), null, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@ViewInfo", ViewUtils.SerializeViewInfo(mViewInfo), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@LastModified", mLastModifiedDate.DBValue, null, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@RegisterViewType", mRegisterViewType, -1, "Sql"));

			// The list is turned into a typed IDataParameter array in the order the parameters
			// were added.
			return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
		}
		#endregion
	}
	#endregion
}
