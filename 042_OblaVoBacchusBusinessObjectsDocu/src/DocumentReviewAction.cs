using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Collections.Generic;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// individual_Review_Action object (editable child object).<br />
	/// This is a generated base class of <see cref="DocumentReviewAction"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is an item of <see cref="DocumentReviewActionsCollection"/> collection.
	/// </remarks>
    [Serializable()]
	public class DocumentReviewAction : BacchusBusinessBase
	{
		#region Private constants

        /// <summary>
        /// Both limits are checked against the trimmed text in CheckSimpleRules, so surrounding
        /// whitespace does not count toward the 2000 characters.
        /// </summary>
        private const int ActionRequiredLength = 2000;
        private const int CommentLength = 2000;

		#endregion

		#region Private fields

        /// <summary>
        /// The transaction is captured in DoBeforeUpdate for the length of an update; it is
        /// excluded from serialization and undo because a live transaction cannot move across the
        /// data portal or be restored.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private IDbTransaction mCheckNumberTransaction = null;
        /// <summary>
        /// -1 means not set: validation, the default assignment and the database parameters all
        /// test against -1.
        /// </summary>
        private int mCreatedByPersonID = -1;
        private string mCreatedByPersonName = String.Empty;
        private int mReviewerPersonID = -1;
        private string mReviewerPersonName = String.Empty;
        private SmartDate mDateCreated = new SmartDate(true);
        private SmartDate mTargetDate = new SmartDate(true);
        private SmartDate mReviewedDate = new SmartDate(true);
        private int mIndividualOutcomeID = -1;
        private String mIndividualOutcomeName = String.Empty;
        private String mActionRequired = String.Empty;
        private String mComment = String.Empty;
        		
		#endregion

		#region Private constructors

		/// <summary>
        /// Initializes a new instance of the <see cref="DocumentReviewAction"/> class.
		/// </summary>
		private DocumentReviewAction()
		{
            MarkAsChild();
            AssignClientDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentReviewAction"/> class.
        /// </summary>
        /// <param name="id">ID</param>
        private DocumentReviewAction(int id)
            : this()
        {
            this.SetID(id);
        }
		#endregion

		#region Public properties

        /// <summary>
        /// Gets the Review ID.
        /// </summary>
        /// <value>The Review ID.</value>
        public int ReviewID
        {
            // The review ID is the parent ID, which is set from the DocumentReview in fetch and
            // again before every insert or modify.
            get { return ParentID; }
        }

        /// <summary>
        /// Gets the Created By Person ID.
        /// </summary>
        /// <value>The Created By Person ID.</value>
        [Visibility(VisibilityTargets.GridOnly)]
        public int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
        }

        /// <summary>
        /// Gets the Created By Person id and displays the person's full name, as retrieved 
        /// from the person business object. Used when retrieved as a child object.
        /// </summary>
        /// <value>The Created By Person.</value>
        [Visibility(VisibilityTargets.GridOnly)]
        [SystemKeyField("CreatedByPersonID")]
        public String CreatedByPersonName
        {
            get { return mCreatedByPersonName; }
            set { mCreatedByPersonName = value; }
        }

        /// <summary>
        /// Gets or sets the Reviewer Person ID.
        /// </summary>
        /// <value>The Reviewer Person ID.</value>
        public int ReviewerPersonID
        {
            get { return mReviewerPersonID; }
            set
            {
                if (value != mReviewerPersonID)
                {
                    mReviewerPersonID = value;
                    // The dirty notification fires only when the value really changes, so
                    // assigning the same value again does not mark the object dirty.
                    MarkDirtyNotify("ReviewerPersonID", mReviewerPersonID, "");
                }
            }
        }

        /// <summary>
        /// Gets the Reviewer Person id and displays the person's full name, as retrieved 
        /// from the person business object. Used when retrieved as a child object.
        /// </summary>
        /// <value>The Reviewer Person.</value>
        [Visibility(VisibilityTargets.GridOnly)]
        [SystemKeyField("ReviewerPersonID")]
        public String ReviewerPersonName
        {
            get { return mReviewerPersonName; }
            set { mReviewerPersonName = value; }
        }

        /// <summary>
        /// Gets the Date Created.
        /// </summary>
        /// <value>The Date Created.</value>
        [Visibility(VisibilityTargets.GridOnly)]
        public DateTime DateCreatedTime
        {
            get { return mDateCreated.Date; }
        }

        /// <summary>
        /// Gets or sets the Target Date.
        /// </summary>
        /// <value>The Target Date.</value>
        public String TargetDate
        {
            get
            {
                // The display format is applied before the text is read, so the text follows the
                // configured date format rather than the one it was parsed in.
                DateFormat.ApplyFormat(mTargetDate);
                return mTargetDate.Text;
            }
            set
            {
                // The comparison is between the raw text strings, so two strings for the same date
                // in different formats still count as a change.
                if (value != mTargetDate.Text)
                {
                    mTargetDate.Text = value;
                    MarkDirtyNotify("TargetDate", mTargetDate, "");
                }
            }
        }

        /// <summary>
        /// Gets the Target Date as DateTime value
        /// </summary>
        /// <value>The Target Date.</value>
        [Visibility(VisibilityTargets.GridOnly)]
        public DateTime TargetDateTime
        {
            get
            {
                return mTargetDate.Date;
            }
        }

        /// <summary>
        /// Gets or sets the Reviewed Date.
        /// </summary>
        /// <value>The Reviewed Date.</value>
        public String ReviewedDate
        {
            get
            {
                DateFormat.ApplyFormat(mReviewedDate);
                return mReviewedDate.Text;
            }
            set
            {
                if (value != mReviewedDate.Text)
                {
                    mReviewedDate.Text = value;
                    MarkDirtyNotify("ReviewedDate", mReviewedDate, "");
                }
            }
        }

        /// <summary>
        /// Gets the Reviewed Date as DateTime value
        /// </summary>
        /// <value>The Reviewed Date.</value>
        [Visibility(VisibilityTargets.GridOnly)]
        public DateTime ReviewedDateTime
        {
            get
            {
                return mReviewedDate.Date;
            }
        }

        /// <summary>
        /// Gets or sets the Action Required.
        /// </summary>
        /// <value>The Action required.</value>
        [Visibility(VisibilityTargets.GridOnly)]
        public String ActionRequired
        {
            get { return mActionRequired; }
            set
            {
                if (value != mActionRequired)
                {
                    mActionRequired = value;
                    MarkDirtyNotify("ActionRequired", mActionRequired, "");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Comment.
        /// </summary>
        /// <value>The Comment.</value>
        [Visibility(VisibilityTargets.GridOnly)]
        public String Comment
        {
            get { return mComment; }
            set
            {
                if (value != mComment)
                {
                    mComment = value;
                    MarkDirtyNotify("Comment", mComment, "");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Individual Outcome ID.
        /// </summary>
        /// <value>The Individual Outcome ID.</value>
        public int IndividualOutcomeID
        {
            get { return mIndividualOutcomeID; }
            set
            {
                if (value != mIndividualOutcomeID)
                {
                    mIndividualOutcomeID = value;
                    MarkDirtyNotify("IndividualOutcomeID", mIndividualOutcomeID, "");
                }
            }
        }

        /// <summary>
        /// Gets the Individual Outcome id and displays the Individual Outcome's name, as retrieved 
        /// from the Individual Outcome business object. Used when retrieved as a child object.
        /// </summary>
        /// <value>The Individual Outcome.</value>
        [Visibility(VisibilityTargets.GridOnly)]
        [SystemKeyField("IndividualOutcomeID")]
        public String IndividualOutcomeName
        {
            get { return mIndividualOutcomeName; }
            set { mIndividualOutcomeName = value; }
        }
   
        /// <summary>
        /// Removes the current item from the parent collection.
        /// </summary>
        public void RemoveFromCollection()
        {
            DocumentReviewActionsCollection parent = this.Parent as DocumentReviewActionsCollection;

            if (parent != null)
            {
                parent.Remove(this);
            }
        }

        /// <summary>
        /// Gets the parent Document.
        /// </summary>
        /// <returns>Document</returns>
        public Document GetParentDocument()
        {
            if (Parent != null)
            {
                // This assumes Parent, when set, is a DocumentReviewActionsCollection; any other
                // parent type makes the cast yield null and throws.
                return (Parent as DocumentReviewActionsCollection).GetParentDocument();
            }
            return null;
        }

        /// <summary>
        /// Validation Rules
        /// </summary>
        public Boolean CanEdit
        {
            get
            {              
                // GetParentDocument returns null for an action with no parent, so this property
                // throws NullReferenceException on a detached action.
                Document doc = GetParentDocument();
                return (doc.StatusID == DocumentStatus.Active);
            }
        }

        public Boolean CanReview
        {
            get
            {
                // This uses the same rule as CanEdit, so reviewing is allowed only while the
                // document status is Active.
                Document doc = GetParentDocument();
                return (doc.StatusID == DocumentStatus.Active);
            }
        }

        public Boolean IsReviewed
        {
            get
            {
                // An action counts as reviewed only when both a reviewed date and an outcome are
                // set; one without the other still counts as outstanding.
                return (ReviewedDateTime != DateTime.MinValue && IndividualOutcomeID != -1);
            }
        }

        /// <summary>
        /// Validates if review action can be deleted
        /// </summary>
        public Boolean CanDelete
        {
            get
            {
                // Deletion follows the same Active-document rule and has the same null-parent
                // failure as CanEdit.
                Document doc = GetParentDocument();
                return (doc.StatusID == DocumentStatus.Active);
            }
        }

		#endregion

		#region Public methods

        /// <summary>
        /// Creates a new DocumentReviewAction
        /// </summary>
        public static DocumentReviewAction NewDocumentReviewAction(DateTime targetDateTime)
        {
            // The session supplies the ID at creation time, so the object has an identity before
            // it is ever saved.
            DocumentReviewAction reviewAction = new DocumentReviewAction(Session2.NewID);
            reviewAction.mTargetDate.Date = targetDateTime;
            return reviewAction;
        }

        public static DocumentReviewAction NewDocumentReviewAction()
        {
            return new DocumentReviewAction(Session2.NewID);
        }

        #endregion        

		#region Private Methods

		/// <summary>
		/// Loads a <see cref="DocumentReviewAction" /> object from the database row.
		/// </summary>
		/// <remarks>
		/// This is an internal constructor since the parent DocumentReviewActionCollection was refactored from the original effort, consider refactoring to private  
		/// </remarks>
		/// <param name="reader">The data reader.</param>
        internal static DocumentReviewAction GetDocumentReviewAction(SafeDataReader reader)
		{
            // The parameterless constructor still runs AssignClientDefaults, but Fetch then
            // overwrites the reviewer fields with the values from the row.
            DocumentReviewAction documentReviewAction = new DocumentReviewAction();
			documentReviewAction.Fetch(reader);
			return documentReviewAction;
		}

        /// <summary>
        /// Loads a <see cref="DocumentReviewAction" /> object from the database row.
        /// </summary>
        /// <param name="reader">The data reader.</param>
        private void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("ReviewID"));
            // Both dates use the EmptyIsMin setting of the current target date, so an empty column
            // is read as DateTime.MinValue, or as MaxValue if that setting is off, and the
            // IsReviewed and validation checks depend on that reading.
            mReviewedDate = reader.GetSmartDate("ReviewedDate", mTargetDate.EmptyIsMin);
            mTargetDate = reader.GetSmartDate("TargetDate", mTargetDate.EmptyIsMin);
            mReviewerPersonID = reader.GetInt32("ReviewerPersonID");
            mReviewerPersonName = reader.GetString("ReviewerPersonName");
            mIndividualOutcomeID = reader.IsDBNull(reader.GetOrdinal("IndividualOutcomeID")) ? -1 : reader.GetInt32("IndividualOutcomeID");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mActionRequired = reader.GetString("ActionRequired");
            mComment = reader.GetString("Comment");
            // The row version is copied into the base VersionString, 8 bytes from offset 0, where
            // the base class uses it.
            reader.GetBytes("Version", 0, base.VersionString, 0, 8);
            mIndividualOutcomeName = reader.GetString("IndividualOutcomeName");
            // Permissions are looked up per instance using the ID that has just been set, so SetID
            // has to run before this call.
            ApplySecurity();

            mOID = ID;
            // MarkOld flags the object as loaded from the database, so a later save runs as an
            // update and not an insert.
            MarkOld();            
        }

		#endregion

		#region Cuyahoga server support methods

		/// <summary>
		/// Applies the instance specific permissions of the current user.
		/// </summary>
        private void ApplySecurity()
        {
            SecurityClient securityClient = SecurityClient.GetInstance();
            // This cast assumes the thread principal carries a BacchusIdentity; any other identity
            // type throws InvalidCastException.
            BacchusIdentity identity = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
            this.ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions( identity.SessionID, this, SecurableObjectType.ReviewAction, identity.UserID, ID);            
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // The parent ID is re-taken from the owning DocumentReview before the save, so the
            // @ReviewID parameter matches the current parent even for a new review.
            SetParentID((args.Parent as DocumentReview).ID);
            base.DoInsertUpdate(helper, args);
        }

        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            SetParentID((args.Parent as DocumentReview).ID);
            base.DoModifyUpdate(helper, args);
        }

        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            // The transaction has to be stored before the base update runs, so that the rest of
            // the save can see it.
            mCheckNumberTransaction = args.Transaction;

            base.DoBeforeUpdate(args);
        }

		/// <summary>
        /// Copies the values of the given object into this object. 
		/// </summary>
        /// <param name="dbObj">The object to copy from.</param>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            DocumentReviewAction toObj = dbObj as DocumentReviewAction;
            if (toObj != null)
            {
                    // Despite the name, the values flow from dbObj into this object. The version,
                    // ID, IndividualOutcomeName and the person names set after creation are copied
                    // only where listed here.
                    mCreatedByPersonID = toObj.mCreatedByPersonID;
                    mCreatedByPersonName = toObj.mCreatedByPersonName;
                    mReviewerPersonID = toObj.mReviewerPersonID;
                    mIndividualOutcomeID = toObj.IndividualOutcomeID;
                    mReviewerPersonName = toObj.mReviewerPersonName;
                    mDateCreated = toObj.mDateCreated;
                    mTargetDate = toObj.mTargetDate;
                    mReviewedDate = toObj.mReviewedDate;
                    mActionRequired = toObj.mActionRequired;
                    mComment = toObj.mComment;
            }
        }

		#endregion

		#region Validation Rules

        protected override void CheckSimpleRules()
        {
            // The rule names point at field names such as mReviewerPersonID, so any UI that maps
            // rules to properties needs to use these names.
            BrokenRules.Assert("NoReviewerSpecified", "You must specify an owner for the individual review", "mReviewerPersonID", (mReviewerPersonID == -1));
            BrokenRules.Assert("NoTargetDateSpecified", "You must specify a target date for the individual review", "mTargetDate", (mTargetDate.Date == DateTime.MinValue));
            // An outcome is required only once a reviewed date is set; an outcome without a
            // reviewed date passes this rule.
            BrokenRules.Assert("NoOutcomeSpecified", "You must specify an outcome for the review action if review on date is completed", "mIndividualOutcomeID", (mReviewedDate.Date != DateTime.MinValue && mIndividualOutcomeID == -1));
            BrokenRules.Assert("ActionRequiredLengthExceeded", string.Format("The length of the details field has exceeded the maximum length of {0}", ActionRequiredLength),
                "ActionRequiredLength", (mActionRequired.Trim().Length > ActionRequiredLength));
            BrokenRules.Assert("CommentLengthExceeded", string.Format("The length of the response field has exceeded the maximum length of {0}", CommentLength),
                "CommentLength", (mComment.Trim().Length > CommentLength));
            base.CheckSimpleRules();
        }

        protected override void AssignClientDefaults()
        {
            if (mReviewerPersonID == -1)
            {
                // The current user becomes the reviewer only when no reviewer is set yet, so an
                // explicit assignment or a loaded value is kept.
                mReviewerPersonID = IdentityUtils.GetCurrentUserID();
                mReviewerPersonName = IdentityUtils.GetCurrentUserFullName();
            }
            base.AssignClientDefaults();
        }

        protected override void AssignServerDefaults()
        {
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            if (mDateCreated.IsEmpty)
                mDateCreated.Date = DateTime.Now;
            base.AssignServerDefaults();
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // A delete uses only the base parameters; the field values are not sent.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);
            System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
            // @ID is sent only for Modify, while the creator and creation date are sent only for
            // InsertUpdate, so those two fields never change after insert.
            if (updateType == BusinessBaseUpdateType.Modify)
            {
                arrayList.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
            }
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                arrayList.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
                arrayList.Add(ConnectionFactory.GetParameter("@DateCreated", mDateCreated.DBValue, null, "Sql")); 
            }
            arrayList.Add(ConnectionFactory.GetParameter("@ReviewID", ReviewID, -1, "Sql"));                           
            arrayList.Add(ConnectionFactory.GetParameter("@ReviewedDate", mReviewedDate.DBValue, null, "Sql"));            
            arrayList.Add(ConnectionFactory.GetParameter("@ReviewerPersonID", mReviewerPersonID, -1, "Sql"));
            arrayList.Add(ConnectionFactory.GetParameter("@IndividualOutcomeID", IndividualOutcomeID, -1, "Sql"));
            arrayList.Add(ConnectionFactory.GetParameter("@ActionRequired", mActionRequired, null, "Sql"));
            arrayList.Add(ConnectionFactory.GetParameter("@Comment" , mComment , null, "Sql"));
            arrayList.Add(ConnectionFactory.GetParameter("@TargetDate", mTargetDate.DBValue, null, "Sql"));
            
            return (IDataParameter[])arrayList.ToArray(typeof(IDataParameter));
        }
 
		#endregion

        #region Security support methods

        public override bool HasSecurableCommand(SecurableCommandID cmd)
        {
            // Unsaved actions have no server-side permissions yet, so every command is allowed
            // until the first save.
            if (base.IsNew) return true;
            return base.HasSecurableCommand(cmd);
        }

        #endregion

		#region Cuyahoga Server Support methods

        protected override CriteriaBase NewCriteria()
        { 
            return new Criteria(this.ID);
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // The matching server object is found by ID in the parent review's collection.
                return (parentServerObject as DocumentReview).DocumentReviewActionsCollection.ItemByID(this.ID);
            }

            return null;
        }


        protected override void ReFetch()
        {
            
        }

		#endregion

        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int ID = -1;

            public Criteria(int id): 
                base(typeof(DocumentReviewAction))
			{
                ID = id; 
			}
        }

        #endregion

        public override string FriendlyName
        {
            get
            {
                return ToString();
            }
        }
	}
}
