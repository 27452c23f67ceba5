/*
 * Holds one revision of a controlled document: its own fields, two attachments and a dozen child
 * collections that are loaded either eagerly or lazily on first read. Factory methods go through
 * Session2 to DataPortal_Create, and reads go through Criteria to DataPortal_Fetch, which picks a
 * stored procedure and fills fields from a SafeDataReader. Derived flags and counts are cached
 * behind valid flags. Lazy loads, observer events, channel updates and ResetCalculatedValues clear
 * those flags, and GetCommandUpdateLogic can pre-fill them in one query. Saving runs the base
 * update hooks overridden here, and can save an AffectedDocument in the same transaction with its
 * own audit logger.
 */
using System;
using CSLA;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Traceability;
using OblaVo.Filters.Conditions;
using OblaVo.CommonInterfaces;
using OblaVo.Utilities;
using Observer;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Interfaces;
using SafeDataReader = CSLA.Data.SafeDataReader;
using Attachment = OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment;


namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary> 
    /// A Document object.<br />
    /// </summary>
    /// <remarks>
    /// This is the revision object
    /// </remarks>
	[Serializable]
    [ListType(typeof(DocumentsList))]
    public class Document : BacchusAuditableBase, IDocument
    {

	#region Business Methods

        /// <summary>
        /// Document number shared by all revisions of one document. ReviseDocument and
        /// UpdateDocumentProperties copy it between revisions, and new documents take it from the
        /// document type settings in ApplyPropertiesFromExisting. CheckDelayedRules rejects a
        /// number already held by a row with a different Document.ID.
        /// </summary>
        private string mNumber = String.Empty;

        /// <summary>
        /// -1 means no type has been chosen. CheckSimpleRules raises DocumentTypeNotSpecified while
        /// it stays -1, and GetApprovalTemplate returns null for any value that is not above zero.
        /// </summary>
        private int mDocumentTypeID = -1;

        /// <summary>
        /// Full path text of the document type, set from IReferenceItem.FullName or from the
        /// fetched row. DocumentTypeName shows only its last path element. It has no public setter
        /// and is not passed as a save parameter.
        /// </summary>
        private string mDocumentTypeDescription = String.Empty;

        /// <summary>
        /// Review period in months, read with the row and copied by CopyValuesTo. UpdateReviewDate
        /// adds it to a review date and does nothing while it is zero or negative.
        /// </summary>
        private int mDocumentTypeReviewPeriodDuration;

        /// <summary>
        /// Each user-defined field is an ID and description pair. The ID is saved and marks the
        /// object dirty when it changes. The description is display text, refreshed from the row
        /// and never saved. -1 means unset.
        /// </summary>
        private int mUserDefinedField1ID = -1;
        private string mUserDefinedField1Description = String.Empty;
        private int mUserDefinedField2ID = -1;
        private string mUserDefinedField2Description = String.Empty;
        private int mUserDefinedField3ID = -1;
        private string mUserDefinedField3Description = String.Empty;
        private int mUserDefinedField4ID = -1;
        private string mUserDefinedField4Description = String.Empty;
        /// <summary>
        /// The fifth user-defined field holds a person rather than a lookup item, with the person's
        /// name as its display text.
        /// </summary>
        private int mUserDefinedField5PersonID = -1;
        private string mUserDefinedField5PersonName = String.Empty;
        /// <summary>
        /// Visibility flag set through IsOnlyVisibleToAuthor and carried across by CopyValuesTo.
        /// </summary>
        private bool mIsOnlyVisibleToAuthor;

        /// <summary>
        /// ID of the parent document that groups the revisions; the base ID is the revision itself.
        /// It stays -1 until DoInsertUpdate reads it back, unless ReviseDocument or
        /// NewRevisionCriteria copies it from the source. RollbackObject resets it to -1 for a new
        /// object.
        /// </summary>
        private int mDocumentID = -1;

        /// <summary>
        /// Owner person. The name next to it is read-only display text, filled by Fetch or copied
        /// from another revision.
        /// </summary>
        private int mOwnerPersonID = -1;

        private string mOwnerPersonName = String.Empty;

        /// <summary>
        /// Author person. AuthorPersonName is likewise display-only and does not follow changes to
        /// this ID until the next fetch.
        /// </summary>
        private int mAuthorPersonID = -1;

        private string mAuthorPersonName = String.Empty;

        /// <summary>
        /// Revision label that must be unique within one document. AssignClientDefaults turns a
        /// blank value into "1", and ReviseDocument bumps the source's label with StringBumper. Two
        /// rules reject duplicates: one checks in memory, the other queries the database.
        /// </summary>
        private string mRevisionReference = String.Empty;

        /// <summary>
        /// Revision title. CheckSimpleRules allows up to TitleLength characters after trimming, and
        /// an empty title is accepted.
        /// </summary>
        private string mTitle = String.Empty;

        /// <summary>
        /// Lifecycle status, Draft for a new object. Changes made through StatusID run
        /// StatusChanged. Factory methods and DataPortal_Create assign the field directly and so
        /// skip that hook.
        /// </summary>
        private DocumentStatus mStatusID = DocumentStatus.Draft;

        /// <summary>
        /// Status display name read with the row and copied by CopyValuesTo. Changing StatusID does
        /// not update it.
        /// </summary>
        private string mStatusName = String.Empty;

        /// <summary>
        /// Target review date. It stays empty until the user, SetReviewDate or UpdateReviewDate
        /// sets it, and IsReviewDateOverdue treats an empty value as not overdue.
        /// </summary>
        private SmartDate mTargetReviewDate = new SmartDate(true);

        /// <summary>
        /// Date the revision became active. NewDocument(bool) and NewDocument(Document, bool) set
        /// it to today for active documents, and SetReviewDate needs it to derive a review date.
        /// </summary>
        private SmartDate mActiveDate = new SmartDate(true);

        /// <summary>
        /// Free-text change notes. GetParametersCollection trims them before saving.
        /// </summary>
        private string mChangeDetails = String.Empty;

        /// <summary>
        /// Eight-byte version of the parent document row, which Fetch reads into this same array.
        /// NotUndoable keeps undo from rolling it back. Version adds it to the revision version,
        /// and CheckConcurrency replaces it with the server's copy when there is a conflict.
        /// </summary>
        [NotUndoable]
        private byte[] mDocVersion = new byte[8];

        /// <summary>
        /// Keywords text, trimmed on save and copied to new revisions by ReviseDocument.
        /// </summary>
        private string mKeywords = String.Empty;

        /// <summary>
        /// Another Document that DoBeforeUpdate saves inside this object's update transaction;
        /// ReviseDocument points it at the source revision. DoAfterUpdate clears it once both
        /// objects are valid. While it is set, OnBeginTransaction opens a second audit logger.
        /// </summary>
        private Document mAffectedDocument = null;

        /// <summary>
        /// Server-side state of AffectedDocument, captured in DoBeforeUpdate for its audit entry.
        /// NonSerialized keeps it out of the data-portal payload.
        /// </summary>
        [NonSerialized()]
        [NotUndoable()]
        private Document mAffectedDocumentServerState = null;

        /// <summary>
        /// Revision this one was made from. CreateUnitOfWork uses it in place of the server object,
        /// and DoAfterUpdate drops it after a valid save.
        /// </summary>
        private Document mPreviousRevision = null;
		
		/// <summary>
        /// Previous Document for when Item has been copied from another Document
        /// </summary>
        private Document PreviousRevision
        {
            // Private accessor used by ReviseDocument, CreateUnitOfWork and DoAfterUpdate.
            get { return mPreviousRevision; }
            set { mPreviousRevision = value; }
        }
        
        /// <summary>
        /// When true, DoUpdateChildCollections removes this revision's check-out row and publishes
        /// a Deleted check-out event, and PopulateAuditLogEntry tags the entry as a check-in.
        /// DoAfterUpdate resets it after every save, whatever the outcome.
        /// </summary>
        private bool mDoCheckIn = false;
		
		/// <summary>
		/// Set by DoBeforeUpdate when an active or draft-approved revision still has a check-out
		/// row. DoUpdateChildCollections removes that row without publishing an event and then
		/// clears the flag.
		/// </summary>
		private bool mDeleteCheckIn = false;

        /// <summary>
        /// Audit logger for AffectedDocument, created for each transaction in OnBeginTransaction
        /// and used by the populate, commit and rollback hooks. It is not serialized.
        /// </summary>
        [NonSerialized()]
        [NotUndoable()]
        private BusinessObjectAuditLogger mAffectedDocumentLogger = null;

        /// <summary>
        /// Submission date, which this class never saves. CalcApprovalProperties fills it from the
        /// last approval cycle's start date, or GetCommandUpdateLogic fills it from
        /// SelectDocumentUpdateData.
        /// </summary>
        private SmartDate mSubmissionDate = new SmartDate(true);

        /// <summary>
        /// Implementation target date, edited as text through ImplementByDate and saved with the
        /// row.
        /// </summary>
        private SmartDate mImplementByDate = new SmartDate(true);

        /// <summary>
        /// Creator person. It stays -1 until AssignServerDefaults fills in the current user, and it
        /// is sent only on insert.
        /// </summary>
        private int mCreatedByPersonID = -1;

        /// <summary>
        /// Request to renew training events on the next save. DoUpdateChildCollections reads it and
        /// DoAfterUpdate resets it after a valid save. Its setter does not mark the object dirty.
        /// </summary>
        private bool mRenewPeronTrainingEvents = false;
        
        /// <summary>
        /// Training events fetched inside the save transaction when renewal is requested.
        /// </summary>
        private AffectedPersonTrainingEventsList mAffectedPersonTrainingEvents;

        /// <summary>
        /// Renewal target date, defaulting to the day the object is constructed.
        /// </summary>
        private SmartDate mPersonTrainingEventRenewby = new SmartDate(DateTime.Today, true);

        /// <summary>
        /// Creation timestamp. AssignServerDefaults sets it to the current time if it is still
        /// empty, and GetParametersCollection sends it for every non-modify update.
        /// </summary>
        private SmartDate mDateCreated = new SmartDate(true);

        /// <summary>
        /// Obsolete and inactive timestamps. DoBeforeUpdate stamps the current time when the status
        /// reaches Obsolete or Inactive and the date is empty, and clears both dates when the
        /// status is Active.
        /// </summary>
        private SmartDate mObsoleteDate = new SmartDate(true);

        private SmartDate mInactiveDate = new SmartDate(true);

        /// <summary>
        /// Source parent ID for a large attachment copy, -1 when there is none.
        /// SetRequiredApplyAttachment sets it and DoAfterCommit consumes it.
        /// </summary>
        private int _sourceParentId = -1;

        /// <summary>
        /// Tag flag that HasTags falls back on only while the tag collection is not loaded.
        /// </summary>
        private bool mHasTags = false;

        /// <summary>
        /// Asks DoAfterCommit to copy large attachment files from _sourceParentId.
        /// </summary>
        private bool _isRequiredCopy = false;
        /// <summary>
        /// Snapshots of IsDeleted and mDeleteAllRevisions taken at the end of DoBeforeUpdate.
        /// DeleteLargeAttachmentItem runs after the commit and uses them to decide which physical
        /// files to remove.
        /// </summary>
        private bool _isDeleteRevision = false;
        private bool _isDeleteAllRevisions = false;

        internal string mCopyNumberPrefix = "COP";
        internal string mCopyNumberSuffix = string.Empty;

        /// <summary>
        /// Maximum lengths for CheckSimpleRules, compared against trimmed text. A number with 201
        /// visible characters fails, while trailing spaces beyond 200 do not count.
        /// </summary>
        private const int TitleLength = 200;
        private const int RevisionReferenceLength = 200;
        private const int NumberLength = 200;

        /// <summary>
        /// IDs of change requests implemented during the current save. AddImplementedChangeRequest
        /// builds the list, and the start of each DoBeforeUpdate sets it back to null.
        /// </summary>
        public ArrayList mImplementedChangeRequestIDs;

        /// <summary>
        /// Gets the unique identifier for this Document.
        /// </summary>
        public override int UniqueObjectID
        {
            // Returns the parent DocumentID rather than the revision ID, so every revision of one
            // document reports the same value.
            get { return mDocumentID; }
        }

        /// <summary>
        /// Gets a string to display as the friendly name of this document
        /// </summary>
        public override string FriendlyName
        {
          // Combines number and revision label: number QP-7 with reference 3 gives "QP-7 (3)". It
          // appears in concurrency and update-failure messages.
          get { return String.Format("{0} ({1})", mNumber, mRevisionReference); }
        }

        /// <summary>
        /// Is True if the document was scheduled for deletion
        /// </summary>
        public bool DocumentDeleted
        {
            // Mirrors mDeleteAllRevisions, so it is true only after SetDeleted(true); SetDeleted()
            // alone leaves it false. PopulateAuditLogEntry uses it to describe the delete.
            get { return mDeleteAllRevisions; }
        }
		
		/// <summary>
		/// Plain flag with no dirty marking; mDoCheckIn describes what a save does with it.
		/// </summary>
		public bool DoCheckIn
        {
            get { return mDoCheckIn; }
			set { mDoCheckIn = value; }
        }

        /// <summary>
        /// Gets the DocumentID/UniqueObjectID for this Document
        /// </summary>
        /// <returns><see cref="UniqueObjectID"/></returns>
        public int DocumentID
        {
            get { return mDocumentID; }
        }

        /// <summary>
        /// Gets and sets the Document number
        /// </summary>
        [Visibility( VisibilityTargets.All )]
        public string Number
        {
            get { return mNumber; }
            set
            {
                // As in every setter here, only a real change stores the value and calls
                // MarkDirtyNotify. Assigning the current value leaves the dirty state and the
                // listeners untouched.
                if (value != mNumber)
                {
                    mNumber = value;
                    MarkDirtyNotify("Number", mNumber);
                }
            }
        }

        /// <summary>
        /// Gets and sets the TypeID of this Document
        /// </summary>
        public int DocumentTypeID
        {
            get { return mDocumentTypeID; }
            set
            {
                // Document type changes are saved as @DocumentTypeID. The description is not
                // refreshed by this setter; SetDocumentType does both.
                if (value != mDocumentTypeID)
                {
                    mDocumentTypeID = value;
                    MarkDirtyNotify("DocumentTypeID", mDocumentTypeID);
                }
            }
        }

        /// <summary>
        /// Gets the Name of this document's type.
        /// </summary>
        [Visibility( VisibilityTargets.All )]
        public string DocumentTypeName
        {
            // Derived on each read from DocumentTypeDescription through GetLastPathItem, with no
            // backing field.
            get { return GetLastPathItem( DocumentTypeDescription ); }
        }

        /// <summary>
        /// Gets the Path of this document's type.
        /// </summary>
        [SystemKeyField( "DocumentTypeID" )]
        [Visibility( VisibilityTargets.All )]
        public string DocumentTypeDescription
        {
            get { return mDocumentTypeDescription; }
        }

        /// <summary>
        /// Sets the DocumentType of this Document
        /// </summary>
        /// <param name="documentType">The DocumentType to assign to this document.</param>
        public void SetDocumentType(IReferenceItem documentType)
        {
            // Goes through the DocumentTypeID property so the change marks the object dirty, but
            // writes the description field directly because that property has no setter. A null
            // argument throws when its ID is read.
            DocumentTypeID = documentType.ID;
            mDocumentTypeDescription = documentType.FullName;
        }

        /// <summary>
        /// Is True if person Training Events are to be renewed
        /// </summary>
		public bool RenewPeronTrainingEvents
		{
		    // Its setter only stores the flag; DoUpdateChildCollections acts on it during the next
		    // save.
		    get { return mRenewPeronTrainingEvents; }
		    set { mRenewPeronTrainingEvents = value; }
		}
        
        /// <summary>
        /// Is the selected date that person training events will be renewed to
        /// </summary>
        public DateTime PersonTrainingEventRenewBy
        {
            // Reads and writes the Date part of the SmartDate directly, without dirty marking.
            get { return this.mPersonTrainingEventRenewby.Date; }
            set { this.mPersonTrainingEventRenewby.Date = value; }
        }

        /// <summary>
        /// Gets or sets the UserDefinedField1ID
        /// </summary>
        public int UserDefinedField1ID
        {
            get { return mUserDefinedField1ID; }
            set 
            { 
                // Saved as @UserDefinedField1ID, and copied between revisions by ReviseDocument
                // and UpdateDocumentProperties.
                if(mUserDefinedField1ID != value)
                {
                    mUserDefinedField1ID = value;
                    MarkDirtyNotify("UserDefinedField1ID", mUserDefinedField1ID);
                }
            }
        }

        /// <summary>
        /// Gets or sets the description of user defined 1
        /// </summary>
        [SystemKeyField("UserDefinedField1ID")]
        [Visibility( VisibilityTargets.All )]
        public string UserDefinedField1Description
        {
            // Display text only; the setter does not mark the object dirty and the value is not
            // saved.
            get { return mUserDefinedField1Description; }
            set { mUserDefinedField1Description = value; }
        }

        /// <summary>
        /// Gets or sets the UserDefinedField2ID
        /// </summary>
        public int UserDefinedField2ID
        {
            get { return mUserDefinedField2ID; }
            set
            {
                // Same rule as field 1: only a changed ID is stored and announced.
                if(mUserDefinedField2ID != value)
                {
                    mUserDefinedField2ID = value;
                    MarkDirtyNotify("UserDefinedField2ID", mUserDefinedField2ID);
                }
            }
        }

        /// <summary>
        /// Gets or sets the description of user defined 2
        /// </summary>
        [SystemKeyField("UserDefinedField2ID")]
        [Visibility( VisibilityTargets.All )]
        public string UserDefinedField2Description
        {
            get { return mUserDefinedField2Description; }
            set { mUserDefinedField2Description = value; }
        }

        /// <summary>
        /// Gets or sets the UserDefinedField3ID
        /// </summary>
        public int UserDefinedField3ID
        {
            get { return mUserDefinedField3ID; }
            set
            {
                // Same change-only pattern for the third user-defined lookup.
                if(mUserDefinedField3ID != value)
                {
                    mUserDefinedField3ID = value;
                    MarkDirtyNotify("UserDefinedField3ID", mUserDefinedField3ID);
                }
            }
        }

        /// <summary>
        /// Gets or sets the description of user defined 3
        /// </summary>
        [SystemKeyField("UserDefinedField3ID")]
        [Visibility( VisibilityTargets.All )]
        public string UserDefinedField3Description
        {
            get { return mUserDefinedField3Description; }
            set { mUserDefinedField3Description = value; }
        }

        /// <summary>
        /// Gets or sets the UserDefinedField4ID
        /// </summary>
        public int UserDefinedField4ID
        {
            get { return mUserDefinedField4ID; }
            set
            {
                // Same change-only pattern for the fourth user-defined lookup.
                if(mUserDefinedField4ID != value)
                {
                    mUserDefinedField4ID = value;
                    MarkDirtyNotify("UserDefinedField4ID", mUserDefinedField4ID);
                }
            }
        }

        /// <summary>
        /// Gets or sets the description of user defined 4
        /// </summary>
        [SystemKeyField("UserDefinedField4ID")]
        [Visibility( VisibilityTargets.All )]
        public string UserDefinedField4Description
        {
            get { return mUserDefinedField4Description; }
            set { mUserDefinedField4Description = value; }
        }

        public int UserDefinedField5PersonID
        {
            get { return mUserDefinedField5PersonID; }
            set 
            { 
                if(mUserDefinedField5PersonID != value)
                {
                    mUserDefinedField5PersonID = value;
                    MarkDirtyNotify("UserDefinedField5PersonID", mUserDefinedField5PersonID);
                }
            }
        }

        [SystemKeyField("UserDefinedField5PersonID")]
        [Visibility( VisibilityTargets.All )]
        public string UserDefinedField5PersonName
        {
            // Person name shown for the fifth field; setting it does not mark the object dirty.
            get { return mUserDefinedField5PersonName; }
            set { mUserDefinedField5PersonName = value; }
        }

        /// <summary>
        /// Gets or sets the OwnerPersonID
        /// </summary>
        public int OwnerPersonID
        {
            get { return mOwnerPersonID; }
            set 
            {
                // Owner changes are saved as @OwnerPersonID; OwnerPersonName keeps its old text
                // until the next fetch.
                if (value != mOwnerPersonID)
                {
                    mOwnerPersonID = value;
                    MarkDirtyNotify("OwnerPersonID", mOwnerPersonID);
                }
            }
        }

        /// <summary>
        /// Gets the name of the Owner of this revision.
        /// </summary>
        [SystemKeyField("OwnerPersonID")]
        [Visibility( VisibilityTargets.All )]
        public string OwnerPersonName
        {
            // Read-only; a new owner ID leaves this name unchanged until the object is fetched
            // again.
            get { return mOwnerPersonName; }
        }

        /// <summary>
        /// Gets or sets the AuthorID of this revision
        /// </summary>
        public int AuthorPersonID
        {
            get { return mAuthorPersonID; }
            set 
            {
                // Author changes follow the same rule as the owner's.
                if (value != mAuthorPersonID)
                {
                    mAuthorPersonID = value;
                    MarkDirtyNotify("AuthorPersonID", mAuthorPersonID);
                }
            }
        }

        /// <summary>
        /// Gets the Author's name of this revision
        /// </summary>
        [SystemKeyField("AuthorPersonID")]
        [Visibility( VisibilityTargets.All )]
        public string AuthorPersonName
        {
            get { return mAuthorPersonName; }
        }

        /// <summary>
        /// Gets and sets the revision reference of this Document
        /// </summary>
        [Visibility( VisibilityTargets.All )]
        public string RevisionReference
        {
            get { return mRevisionReference; }
            set
            {
                // The label is compared exactly, so "1" and " 1" count as different, although the
                // rules trim it before the length checks.
                if (value != mRevisionReference)
                {
                    mRevisionReference = value;
                    MarkDirtyNotify("RevisionReference", mRevisionReference);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Revisions Title
        /// </summary>
        [Visibility( VisibilityTargets.All )]
        public string Title
        {
            get { return mTitle; }
            set
            {
                if (value != mTitle)
                {
                    mTitle = value;
                    MarkDirtyNotify("Title", mTitle);
                }
            }
        }

        /// <summary>
        /// Gets and sets the StatusID of this document.
        /// </summary>
        [Visibility( VisibilityTargets.All )]
        public DocumentStatus StatusID
        {
            // The setter calls StatusChanged before storing the new value, so the hook can compare
            // the old status with the new one.
            get { return mStatusID; }
            set 
            {
                if (value != mStatusID)
                {
                    StatusChanged( mStatusID, value );
                    mStatusID = value;
                    MarkDirtyNotify("StatusID", mStatusID);
                }
            }
        }

        private void StatusChanged(DocumentStatus oldStatus, DocumentStatus newStatus)
        {
            // Only the step from Draft to DraftApproved does anything: it recomputes each action's
            // target date. Every other transition, including the reverse step, is ignored.
            if (oldStatus == DocumentStatus.Draft && newStatus == DocumentStatus.DraftApproved)
            {
                ApplyActionTargetDates();
            }
        }

        /// <summary>
        /// Display name of the status as last read from the database.
        /// </summary>
        public string StatusName
        {
            get { return mStatusName; }
        }

        /// <summary>
        /// Gets and sets the Target Review Date of this Document as a string
        /// </summary>
        public string ReviewDate
        {
            // Text view of the target review date. The getter applies DateFormat first so the text
            // follows the configured format, and the setter lets SmartDate parse the text.
            get 
            {
                DateFormat.ApplyFormat( mTargetReviewDate ); //Ensure date is formatted correctly
                return mTargetReviewDate.Text; 
            }
            set
            {
                // Compared as text, so a different spelling of the same date still counts as a
                // change and marks the object dirty.
                if (value != mTargetReviewDate.Text)
                {
                    mTargetReviewDate.Text = value;
                    this.MarkDirtyNotify("ReviewDate", this.mTargetReviewDate);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Target Review Date of this Document as a DateTime value
        /// </summary>
        [ActionSubType((int)DocumentActionSubTypes.ReviewDateChanged)]
        [Visibility( VisibilityTargets.All )]
        public DateTime ReviewDateTime
        {
            // Date view of the same field; read-only.
            get { return mTargetReviewDate.Date; }
        }

        /// <summary>
        /// Gets the date that this Document was created as a DateTime value
        /// </summary>
        [Visibility( VisibilityTargets.All )]
        public DateTime DateCreatedTime
        {
            // Creation date from the row, or the time AssignServerDefaults stamped.
            get { return this.mDateCreated.Date; }
        }

        /// <summary>
        /// Gets the Submission Date of this Document as a string
        /// </summary>
        public string SubmissionDate
        {
            // Returns whatever mSubmissionDate currently holds. Unlike SubmissionDateTime, it does
            // not call CalcApprovalProperties first.
            get
            {
                DateFormat.ApplyFormat(mSubmissionDate); //Ensure date is formatted correctly
                return mSubmissionDate.Text; 
            }
        }

        /// <summary>
        /// Gets and sets the Target Active Date of this Document as a string
        /// </summary>
        public string ActiveDate
        {
            get 
            {
                DateFormat.ApplyFormat(mActiveDate); //Ensure date is formatted correctly
                return mActiveDate.Text; 
            }
            // Setting the text lets SmartDate parse it, and the change is announced under
            // "ActiveDate" in the same way as ActiveDateTime.
            set
            {
                if (value != mActiveDate.Text)
                {
                    mActiveDate.Text = value;
                    this.MarkDirtyNotify("ActiveDate", this.mActiveDate);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Target Active Date of this Document as a DateTime value
        /// </summary>
        [ActionSubType((int)DocumentActionSubTypes.ActiveDateChanged)]
        [Visibility( VisibilityTargets.All )]
        public DateTime ActiveDateTime
        {
            get 
            { 
                return mActiveDate.Date; 
            }
            set
            {
                // Compares the full DateTime, so changing only the time still marks the object
                // dirty under the name "ActiveDate".
                if (value != mActiveDate.Date)
                {
                    mActiveDate.Date = value;
                    this.MarkDirtyNotify("ActiveDate", this.mActiveDate);
                }
            }
        }

        /// <summary>
        /// Gets the method date set on this Document when its revision was obsoleted
        /// </summary>
        public string ObsoleteDate
        {
            // Read-only. DoBeforeUpdate sets it when the status becomes Obsolete and clears it
            // when the status is Active again.
            get
            {
                DateFormat.ApplyFormat(mObsoleteDate); //Ensure date is formatted correctly
                return mObsoleteDate.Text;
            }
        }

        /// <summary>
        /// Gets the method date set on this Document when its revision was obsoleted as a DateTime value
        /// </summary>
        [Visibility( VisibilityTargets.All )]
        public DateTime ObsoleteDateTime
        {
            get
            {
                return mObsoleteDate.Date;
            }
        }

        /// <summary>
        /// Gets the method date set on this Document when its revision was inactivated
        /// </summary>
        public string InactiveDate
        {
            // Read-only counterpart for the Inactive status, which DoBeforeUpdate maintains in the
            // same way.
            get
            {
                DateFormat.ApplyFormat(mInactiveDate); //Ensure date is formatted correctly
                return mInactiveDate.Text;
            }
        }

        /// <summary>
        /// Gets the method date set on this Document when its revision was inactivated as a DateTime value
        /// </summary>
        [Visibility( VisibilityTargets.All )]
        public DateTime InactiveDateTime
        {
            get
            {
                return mInactiveDate.Date;
            }
        }

        /// <summary>
        /// Gets and sets the ChangeDetails of this document
        /// </summary>
        [Visibility( VisibilityTargets.All )]
        public string ChangeDetails
        {
            get { return mChangeDetails; }
            set
            {
                // Change details are trimmed on save; the untrimmed text is what this setter
                // compares.
                if (value != mChangeDetails)
                {
                    mChangeDetails = value;
                    MarkDirtyNotify("ChangeDetails", mChangeDetails);
                }
            }
        }

        /// <summary>
        /// Gets and sets the OperationImplementationDate of this Document as a string
        /// </summary>
        public string ImplementByDate
        {
            // Text view of the implementation date, formatted on read like the other date strings.
            get 
            {
                DateFormat.ApplyFormat(mImplementByDate); //Ensure date is formatted correctly
                return mImplementByDate.Text; 
            }
            set
            {
                if (value != mImplementByDate.Text)
                {
                    mImplementByDate.Text = value;
                    this.MarkDirtyNotify("ImplementByDate", this.mImplementByDate);
                }
            }
        }

        /// <summary>
        /// Gets and sets the OperationImplementationDate of this Document as a DateTime value.
        /// </summary>
        [Visibility( VisibilityTargets.All )]
        public DateTime ImplementByDateTime
        {
            get { return mImplementByDate.Date; }
        }

        [Visibility( VisibilityTargets.All )]
        public string Keywords
        {
            get { return mKeywords; }
            set
            {
                // Keywords reach new revisions only through ReviseDocument; changes here mark the
                // object dirty.
                if (value != mKeywords)
                {
                    mKeywords = value;
                    MarkDirtyNotify("Keywords", mKeywords);
                }
            }
        }

        /// <summary>
        /// Gets the date this document was distributed as a DateTime value.
        /// </summary>
        public DateTime SubmissionDateTime
        {
            // Runs CalcApprovalProperties first. That can lazy-load the approval cycles and
            // refresh the submission date from the last submitted cycle.
            get
            {
                CalcApprovalProperties();
                return mSubmissionDate.Date;
            }
        }

        public bool IsOnlyVisibleToAuthor
        {
            get { return mIsOnlyVisibleToAuthor; }
            set
            {
                if (value != mIsOnlyVisibleToAuthor)
                {
                    mIsOnlyVisibleToAuthor = value;
                    MarkDirtyNotify("IsOnlyVisibleToAuthor", mIsOnlyVisibleToAuthor);
                }
            }
        }

        /// <summary>
        /// Gets and sets the PersonID of who created this revision
        /// </summary>
        [Visibility( VisibilityTargets.All )]
        public int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
            set 
            {
                // Usually filled by AssignServerDefaults; a value set here before insert is kept,
                // because the defaults only fill -1.
                if (value != mCreatedByPersonID)
                {
                    mCreatedByPersonID = value;
                    MarkDirtyNotify("CreatedByPersonID", mCreatedByPersonID);
                }
            }
        }

        [Traverse]
        [Visibility( VisibilityTargets.All )]
        public DocumentAttachment DocumentAttachment
        {
            // Main attachment. Fetch replaces the field with the attachment read from the same
            // row.
            get { return mDocumentAttachment; }
        }

        [Traverse]
        [Visibility( VisibilityTargets.All )]
        public DocumentChangeAttachment DocumentChangeAttachment
        {
            get { return mDocumentChangeAttachment; }
        }

        /// <summary>
        /// Name of the main attachment. A dirty EndUpdate from the attachment re-announces it as
        /// the AttachmentName change.
        /// </summary>
        public string AttachmentName
        {
            get { return mDocumentAttachment.Name; }
        }

        public string ChangeAttachmentName
        {
            get { return mDocumentChangeAttachment.Name; }
        }


        /// <summary>
        /// Observed child: OnNotification turns an EndUpdate from it that reports IsThisDirty into
        /// an AttachmentName change.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
        private DocumentAttachment mDocumentAttachment;

        /// <summary>
        /// Observed the same way. Its EndUpdate is told apart by type and becomes a
        /// ChangeAttachmentName change.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
        private DocumentChangeAttachment mDocumentChangeAttachment;

        /// <summary>
        /// Gets a value indicating whether this Document has any attached files
        /// </summary>
        public bool HasAttachedFiles
        {
            // Delegates to the main attachment only; the change attachment is not consulted.
            get { return mDocumentAttachment.HasAttachmentItems; }
        }

        /// <summary>
        /// Gets a value indicating whether this Document has any checkoutable attached files
        /// </summary>
        public bool HasCheckoutableAttachedFiles
        {
            // Returns true at the first item that is not a URL. An attachment with no items, or
            // with only URL items, gives false.
            get 
            {
                foreach (AttachmentItem item in mDocumentAttachment.AttachmentItems)
                {
                    if (!item.IsURL)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Sum of the base revision version and the eight document-version bytes read as a 64-bit
        /// integer, so a change to either row changes the result. If the base reports 10 and the
        /// bytes read as 3, Version is 13. CheckConcurrency compares this combined value.
        /// </summary>
        public override long Version
        {
            get { return base.Version + BitConverter.ToInt64(mDocVersion, 0); }
        }

        /// <summary>
        /// Plain setter. Assigning it does not mark the object dirty, yet it makes DoBeforeUpdate
        /// save that document in the same transaction.
        /// </summary>
        public Document AffectedDocument
        {
            get { return mAffectedDocument; }
            set { mAffectedDocument = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this revision has any of its Actions with any non completed status
        /// </summary>
        public bool HasOutstandingActions
        {
            // Reads the field rather than the lazy-loading property, so the actions must already
            // be loaded.
            get { return mDocumentActionsCollection.HasOutstandingActions(); }
        }

        /// <summary>
        /// Gets a value indicating whether this revision has any of its Actions with a non closed status
        /// </summary>
        public bool HasIncompleteActions
        {
            // Same precondition as HasOutstandingActions: the field must be loaded.
            get { return mDocumentActionsCollection.HasIncompleteActions; }
        }

        public System.Collections.Generic.List<DocumentAction> IncompleteActions
        {
            get { return mDocumentActionsCollection.IncompleteActions; }
        }

        /// <summary>
        /// These Loaded flags are false after a lazy FetchChildren(false) or an ApplySecurity
        /// reset, until the matching property is read. FullyLoaded combines them.
        /// </summary>
        public bool DocumentActionsCollectionLoaded 
        { 
            get 
            {
                return mDocumentActionsCollection != null;
            }
        }

        public bool ChangeRequestsCollectionLoaded
        {
            get
            {
                return mChangeRequestsCollection != null;
            }
        }

        /// <summary>
        /// Actions child collection, null while it has not been lazy-loaded.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
        private DocumentActionsCollection mDocumentActionsCollection;

        /// <summary>
        /// Gets the collection of Actions related to this Document.<br />
        /// This collection is read-only
        /// </summary>
        /// <returns><see cref="DocumentActionsCollection"/></returns>
        [Visibility( VisibilityTargets.All )]
        public DocumentActionsCollection DocumentActionsCollection 
        {
            // Lazy-load pattern shared by the collection properties. The collection is fetched
            // with this document as its parent and handed to LazyLoadManager.CompleteLazyLoad with
            // the current EditLevel. Then the cached count derived from it is dropped.
            get
            {
                if (mDocumentActionsCollection == null)
                {
                    mDocumentActionsCollection = DocumentActionsCollection.GetDocumentActionsCollection(this);
                    LazyLoadManager.CompleteLazyLoad( this, mDocumentActionsCollection, EditLevel );
                    // ActionsCount may have been pre-filled by GetCommandUpdateLogic; once real
                    // data is loaded, the count is recomputed from it.
                    mActionsCountIsValid = false;
                }
                return mDocumentActionsCollection;
            }
        }

        [AutoObserve]
        [AutoDispose]
        private ChangeRequestsCollection mChangeRequestsCollection;

        [Visibility( VisibilityTargets.All )]
        public ChangeRequestsCollection ChangeRequestsCollection
        {
            get
            {
                // Loaded on first read; this also clears the cached ChangeRequestsCount.
                if (mChangeRequestsCollection == null)
                {
                    mChangeRequestsCollection = ChangeRequestsCollection.GetChangeRequestsCollection(this);
                    LazyLoadManager.CompleteLazyLoad( this, mChangeRequestsCollection, EditLevel );
                    mChangeRequestsCountIsValid = false;
                }
                return mChangeRequestsCollection;
            }
        }

        [AutoObserve]
        [AutoDispose]
        private CopyHoldersCollection mCopyHoldersCollection;

        public bool CopyHoldersCollectionLoaded
        {
            get
            {
                return mCopyHoldersCollection != null;
            }
        }

        public bool NotifiedOnlyCollectionLoaded
        {
            get
            {
                return mNotifiedOnlyCollection != null;
            }
        }

        [AutoObserve]
        [AutoDispose]
        private NotifiedOnlyCollection mNotifiedOnlyCollection;

        /// <summary>
        /// Gets the collection of people who will be distributed copies of the document.<br />
        /// </summary>
        [Visibility( VisibilityTargets.All )]
        public CopyHoldersCollection CopyHoldersCollection
        {
            get
            {
                // The first load clears the CanDistribute, CanAcknowledgeReceipt and
                // CopyHoldersCount caches, so they are computed from the loaded holders.
                if (mCopyHoldersCollection == null)
                {
                    mCopyHoldersCollection = CopyHoldersCollection.GetCopyHoldersCollection(this);
                    LazyLoadManager.CompleteLazyLoad( this, mCopyHoldersCollection, EditLevel );
                    mCanDistributeIsValid = false;
                    mCanAcknowledgeIsValid = false;
                    mCopyHoldersCountIsValid = false;
                }
                return mCopyHoldersCollection;
            }
        }

        [Visibility( VisibilityTargets.All )]
        public NotifiedOnlyCollection NotifiedOnlyCollection
        {
            get
            {
                // The first load clears the NotifiedOnlysCount cache.
                if (mNotifiedOnlyCollection == null)
                {
                    mNotifiedOnlyCollection = NotifiedOnlyCollection.GetNotifiedOnlyCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mNotifiedOnlyCollection, EditLevel);
                    mNotifiedOnlysCountIsValid = false;
                }
                return mNotifiedOnlyCollection;
            }
        }

        [AutoObserve]
        [AutoDispose]
        private ApprovalCyclesCollection mApprovalCyclesCollection;

        public bool ApprovalCyclesCollectionLoaded
        {
            get
            {
                return mApprovalCyclesCollection != null;
            }
        }

        /// <summary>
        /// Gets the collection of ApprovalCycles related to this Document-Revision.<br />
        /// </summary>
        [Visibility( VisibilityTargets.All )]
        public ApprovalCyclesCollection ApprovalCyclesCollection
        {
            get
            {
                // The first load invalidates the four caches derived from approval cycles:
                // CanRespond, the last-cycle values, the approver count and the approver-note
                // count.
                if (mApprovalCyclesCollection == null)
                {
                    mApprovalCyclesCollection = ApprovalCyclesCollection.GetApprovalCyclesCollection(this);
                    LazyLoadManager.CompleteLazyLoad( this, mApprovalCyclesCollection, EditLevel );
                    mCanRespondIsValid = false;
                    mLastCycleValid = false;
                    mApproversCountIsValid = false;
                    mApproverNotesCountIsValid = false;
                }
                return mApprovalCyclesCollection;
            }
        }

        public bool CurrentApprovalCycleLoaded
        {
            // Always false.
            get { return false; }
        }

        public ApprovalCyclesCollection CurrentApprovalCycle
        {
            // Builds a fresh collection holding only the last cycle, taken from a clone of
            // ApprovalCyclesCollection rather than from the live one. With no cycles the result is
            // empty. Every read loads, clones and builds again.
            get
            {
                ApprovalCyclesCollection currentCycle = (ApprovalCyclesCollection)this.ApprovalCyclesCollection.Clone();
                ApprovalCycle cycle = currentCycle.GetLastCycle();
                ApprovalCyclesCollection result = ApprovalCyclesCollection.NewApprovalCyclesCollection();
                if (cycle != null)
                    result.Add(cycle);
                return result;
            }
        }

        [AutoObserve]
        [AutoDispose]
        private DocumentReviewsCollection mDocumentReviewsCollection;

        public bool DocumentReviewsCollectionLoaded
        {
            get
            {
                return mDocumentReviewsCollection != null;
            }
        }

        public bool DocumentTagsCollectionLoaded
        {
            get { return mDocumentTagsCollection != null; }
        }

        [AutoObserve]
        [AutoDispose]
        private DocumentTagsCollection mDocumentTagsCollection;

        /// <summary>
        /// Gets the collection of DocumentReviews related to this Document.<br />
        /// </summary>
        [Visibility( VisibilityTargets.All )]
        public DocumentReviewsCollection DocumentReviewsCollection
        {
            get
            {
                // Loaded on first read; this clears the cached ReviewsCount.
                if (mDocumentReviewsCollection == null)
                {
                    mDocumentReviewsCollection = DocumentReviewsCollection.GetDocumentReviewsCollection(this);
                    LazyLoadManager.CompleteLazyLoad( this, mDocumentReviewsCollection, EditLevel );
                    mReviewsCountIsValid = false;
                }
                return mDocumentReviewsCollection;
            }
        }

        [Visibility( VisibilityTargets.All )]
        public DocumentTagsCollection DocumentTagsCollection
        {
            get
            {
                // Loaded on first read in the same way as the other collections.
                if (mDocumentTagsCollection == null)
                {
                    mDocumentTagsCollection = DocumentTagsCollection.GetDocumentTagsCollection( this );
                    LazyLoadManager.CompleteLazyLoad( this, mDocumentTagsCollection, EditLevel );
                    mReviewsCountIsValid = false;
                }
                return mDocumentTagsCollection;
            }
        }

        public bool DocumentNotesCollectionLoaded
        {
            get
            {
                return mDocumentNotesCollection != null;
            }
        }

        [AutoObserve]
        [AutoDispose]
        private DocumentNotesCollection mDocumentNotesCollection;

        /// <summary>
        /// Gets the collection of Notes related to this Document-Revision.<br />
        /// </summary>
        [Visibility( VisibilityTargets.All )]
        public DocumentNotesCollection DocumentNotesCollection
        {
            get
            {
                // Lazy-loaded; no cached count depends on notes.
                if (mDocumentNotesCollection == null)
                {
                    mDocumentNotesCollection = DocumentNotesCollection.GetDocumentNotesCollection(this);
                    LazyLoadManager.CompleteLazyLoad( this, mDocumentNotesCollection, EditLevel );
                }
                return mDocumentNotesCollection;
            }
        }

        /// <summary>
        /// Read-only summaries of every revision of the parent document. It is not lazy-loaded:
        /// FetchChildren, or DataPortal_Create for a new revision, fills it. Otherwise it stays the
        /// empty collection from the constructor.
        /// </summary>
        [AutoDispose]
        private RevisionsCollection mRevisionsCollection;

        /// <summary>
        /// Gets the collection of all the revisions attachment to this document
        /// </summary>
        /// <remarks>
        /// Only valid on primary revision. Use DodumentID for other revisions
        /// </remarks>
        public RevisionsCollection RevisionsCollection
        {
            // Can be empty for a new document; the duplicate checks and revision lookups then find
            // nothing.
            get { return mRevisionsCollection; }
        }

        /// <summary>
        /// Gets true if the DocumentRelatedDocumentsCollection is loaded
        /// </summary>
        public bool DocumentRelatedDocumentsCollectionLoaded
        {
            get { return mDocumentRelatedDocumentsCollection != null; }
        }

        [AutoObserve]
        [AutoDispose]
        private DocumentRelatedDocumentsCollection mDocumentRelatedDocumentsCollection;

        /// <summary>
        /// Gets the collection of related documents
        /// </summary>
        /// <remarks>
        /// A related document cannot be another revision of this document
        /// </remarks>
        [ChildCollectionName("Document")]
        [Visibility( VisibilityTargets.All )]
        public DocumentRelatedDocumentsCollection DocumentRelatedDocumentsCollection
        {
            get
            {
                // Lazy-loaded. UpdateDocumentProperties merges it from other instances only while
                // both sides have it loaded.
                if (mDocumentRelatedDocumentsCollection == null)
                {
                    mDocumentRelatedDocumentsCollection = DocumentRelatedDocumentsCollection.GetDocumentRelatedDocumentsCollection(this);
                    LazyLoadManager.CompleteLazyLoad( this, mDocumentRelatedDocumentsCollection, EditLevel );
                }
                return mDocumentRelatedDocumentsCollection;
            }
        }

        /// <summary>
        /// Gets true if the DocumentRelatedProcessesCollection is loaded
        /// </summary>
        public bool DocumentRelatedProcessesCollectionLoaded
        {
            get { return mDocumentRelatedProcessesCollection != null; }
        }

        [AutoObserve]
        [AutoDispose]
        private DocumentRelatedProcessesCollection mDocumentRelatedProcessesCollection;

        /// <summary>
        /// Gets the collection of related processess
        /// </summary>
        [ChildCollectionName("Process")]
        [Visibility( VisibilityTargets.All )]
        public DocumentRelatedProcessesCollection DocumentRelatedProcessesCollection
        {
            get
            {
                // Lazy-loaded related processes, following the same pattern.
                if (mDocumentRelatedProcessesCollection == null)
                {
                    mDocumentRelatedProcessesCollection = DocumentRelatedProcessesCollection.GetDocumentRelatedProcessesCollection(this);
                    LazyLoadManager.CompleteLazyLoad( this, mDocumentRelatedProcessesCollection, EditLevel );
                }
                return mDocumentRelatedProcessesCollection;
            }
        }

        /// <summary>
        /// Gets true if the DocumentRelatedDepartmentsCollection is loaded
        /// </summary>
        public bool DocumentRelatedDepartmentsCollectionLoaded
        {
            get { return mDocumentRelatedDepartmentsCollection != null; }
        }

        [AutoObserve]
        [AutoDispose]
        private DocumentRelatedDepartmentsCollection mDocumentRelatedDepartmentsCollection;

        /// <summary>
        /// Gets the collection of related departments
        /// </summary>
        [ChildCollectionName("Department")]
        [Visibility( VisibilityTargets.All )]
        public DocumentRelatedDepartmentsCollection DocumentRelatedDepartmentsCollection
        {
            get
            {
                // Lazy-loaded related departments. DocumentRelatedDepartmentID nulls this field to
                // force a fresh load on each read.
                if (mDocumentRelatedDepartmentsCollection == null)
                {
                    mDocumentRelatedDepartmentsCollection = DocumentRelatedDepartmentsCollection.GetDocumentRelatedDepartmentsCollection(this);
                    LazyLoadManager.CompleteLazyLoad( this, mDocumentRelatedDepartmentsCollection, EditLevel );
                }
                return mDocumentRelatedDepartmentsCollection;
            }
        }

        /// <summary>
        /// Gets true if the DocumentRelatedStandardsCollection is loaded
        /// </summary>
        public bool DocumentRelatedStandardsCollectionLoaded
        {
            get { return mDocumentRelatedStandardsCollection != null; }
        }

        [AutoObserve]
        [AutoDispose]
        private DocumentRelatedStandardsCollection mDocumentRelatedStandardsCollection;

        /// <summary>
        /// Gets the collection of related standards
        /// </summary>
        [ChildCollectionName("AreaOfStandard")]
        [Visibility( VisibilityTargets.All )]
        public DocumentRelatedStandardsCollection DocumentRelatedStandardsCollection
        {
            get
            {
                // Lazy-loaded related standards, following the same pattern.
                if (mDocumentRelatedStandardsCollection == null)
                {
                    mDocumentRelatedStandardsCollection = DocumentRelatedStandardsCollection.GetDocumentRelatedStandardsCollection(this);
                    LazyLoadManager.CompleteLazyLoad( this, mDocumentRelatedStandardsCollection, EditLevel );
                }
                return mDocumentRelatedStandardsCollection;
            }
        }

        /// <summary>
        /// Is True if all related item collections are loaded (with information)
        /// </summary>
        public bool FullyLoaded
        {
            get
            {
                // True only when all twelve lazily loaded collections are non-null.
                // RevisionsCollection and the attachments are not part of the test.
                return DocumentRelatedStandardsCollectionLoaded &&
                       DocumentRelatedDepartmentsCollectionLoaded &&
                       DocumentRelatedProcessesCollectionLoaded &&
                       DocumentRelatedDocumentsCollectionLoaded &&
                       DocumentNotesCollectionLoaded &&
                       DocumentReviewsCollectionLoaded &&
                       DocumentTagsCollectionLoaded &&
                       ApprovalCyclesCollectionLoaded &&
                       CopyHoldersCollectionLoaded &&
                       ChangeRequestsCollectionLoaded &&
                       DocumentActionsCollectionLoaded &&
					   NotifiedOnlyCollectionLoaded;
            }
        }

        /// <summary>
        /// Marks copy holders, notified-only entries and approval cycles deleted, loading any that
        /// are not yet loaded. Then it marks only this revision deleted.
        /// </summary>
        public override void SetDeleted()
        {
            CopyHoldersCollection.SetDeleted();
			NotifiedOnlyCollection.SetDeleted();
            ApprovalCyclesCollection.SetDeleted();
            MarkDeleted();
        }

        private bool mDeleteAllRevisions;

        public void SetDeleted( bool deleteAllRevisions )
        {
            // Recorded before branching, so DoBeforeUpdate, DoDeleteUpdate, the audit entry and
            // PublishDeletedEvent all see which kind of delete was requested.
            this.mDeleteAllRevisions = deleteAllRevisions;
            if (!mDeleteAllRevisions)
            {
                SetDeleted(); //Mark only this revision deleted
            }
            else
            {
                base.SetDeleted(); //Apply BB.SetDeleted logic that calls Delete, this marks all revisions deleted
            }
        }

        public void ApplyCopyHolderTemplate(CopyHolderListTemplate template, bool replace)
        {
            // The template decides how entries are merged; replace is passed through unchanged.
            template.ApplyTo(this, replace);
        }

        /// <summary>
        /// Cached distribution answer. The valid flag is internal so other types in the assembly
        /// can invalidate it. OnNotification, ResetCalculatedValues and the copy-holder lazy load
        /// also clear it.
        /// </summary>
        private bool mCanDistribute;
        internal bool mCanDistributeIsValid;

        public bool CanDistribute
        {
            get
            {
                if (!mCanDistributeIsValid)
                {                    
                    // Either collection may allow distribution. Because of ||, notified-only
                    // entries are loaded only when the copy holders say no.
                    mCanDistribute = CopyHoldersCollection.CanDistribute() || NotifiedOnlyCollection.CanDistribute();
                    mCanDistributeIsValid = true;
                }
                return mCanDistribute;
            }
        }

        /// <summary>
        /// Cached acknowledgement answer, invalidated by CopyHoldersInvalid events and by the
        /// copy-holder load.
        /// </summary>
        private bool mCanAcknowledge;
        internal bool mCanAcknowledgeIsValid;

        public bool CanAcknowledgeReceipt
        {
            get
            {
                if (!mCanAcknowledgeIsValid)
                {
                    // Only the copy holders decide acknowledgement.
                    mCanAcknowledge = CopyHoldersCollection.CanAcknowledge();
                    mCanAcknowledgeIsValid = true;
                }
                return mCanAcknowledge;
            }
        }

        /// <summary>
        /// Guards CalcApprovalProperties. ApprovalsInvalid, ResetCalculatedValues and the first
        /// cycle load clear it, and GetCommandUpdateLogic sets it.
        /// </summary>
        internal bool mLastCycleValid;

        /// <summary>
        /// -1 from the constructor until the last cycle's status is known; it stays -1 if there is
        /// no cycle.
        /// </summary>
        private int mLastCycleStatusID;

        public int LastCycleStatusID
        {
            get
            {
                // Computes the value first, which may lazy-load approval cycles.
                CalcApprovalProperties();
                return mLastCycleStatusID;
            }
        }

        /// <summary>
        /// Cached respond answer, cleared by ApprovalsInvalid events, the cycle load and
        /// ResetCalculatedValues.
        /// </summary>
        private bool mCanRespond;
        internal bool mCanRespondIsValid;

        public bool CanRespond
        {
            get
            {
                if (!mCanRespondIsValid)
                {
                    // Asks the approval cycles once and caches the answer until it is invalidated.
                    mCanRespond = ApprovalCyclesCollection.CanRespond();
                    mCanRespondIsValid = true;
                }
                return mCanRespond;
            }
        }

        private int mApproversCount;
        /// <summary>
        /// Private flag, cleared by ApproversCountInvalid events, the cycle load and
        /// ResetCalculatedValues.
        /// </summary>
        private bool mApproversCountIsValid;

        public int ApproversCount
        {
            get
            {
                if (!mApproversCountIsValid)
                {
                    // Counts approval items in the last cycle only. With no cycle the previous
                    // value is kept (0 for a new object), but the cache is still marked valid.
                    ApprovalCycle previousApprovalCycle = ApprovalCyclesCollection.GetLastCycle();
                    if (previousApprovalCycle != null)
                        mApproversCount = previousApprovalCycle.ApprovalItemsCollection.Count;
                    mApproversCountIsValid = true;
                }
                return mApproversCount;
            }
        }

        private int mApproverNotesCount;
        private bool mApproverNotesCountIsValid = false;

        public int ApproverNotesCount
        {
            get
            {
                if (!mApproverNotesCountIsValid)
                {
                    // Same approach for the notes of the last cycle.
                    ApprovalCycle previousApprovalCycle = ApprovalCyclesCollection.GetLastCycle();
                    if (previousApprovalCycle != null)
                        mApproverNotesCount = previousApprovalCycle.ApprovalCycleNotesCollection.Count;
                    mApproverNotesCountIsValid = true;
                }
                return mApproverNotesCount;
            }
        }

        private bool mActionsCountIsValid;
        private int mActionsCount;

        public int ActionsCount
        {
            get
            {
                if (!mActionsCountIsValid)
                {
                    // Reading DocumentActionsCollection here can itself trigger a lazy load. That
                    // load first clears this flag, and the count is then computed right after.
                    mActionsCount = DocumentActionsCollection.Count;
                    mActionsCountIsValid = true;
                }
                return mActionsCount;
            }
        }

        private bool mChangeRequestsCountIsValid;
        private int mChangeRequestsCount;

        public int ChangeRequestsCount
        {
            get
            {
                if (!mChangeRequestsCountIsValid)
                {
                    // Uses FilteredCount, not Count, so the result can be smaller than the
                    // collection size.
                    mChangeRequestsCount = ChangeRequestsCollection.FilteredCount;
                    mChangeRequestsCountIsValid = true;
                }
                return mChangeRequestsCount;
            }
        }
        private int mReviewsCount;
        private bool mReviewsCountIsValid;

        public int ReviewsCount
        {
            get
            {
                if (!mReviewsCountIsValid)
                {
                    // Reads through the lazy property, so counting can trigger the reviews load.
                    mReviewsCount = DocumentReviewsCollection.Count;
                    mReviewsCountIsValid = true;
                }
                return mReviewsCount;
            }
        }

        private int mTagsCount;
        private bool mTagsCountIsValid;

        public int TagsCount
        {
            get
            {
                if( !mTagsCountIsValid )
                {
                    // Counts the tag collection on first read, loading it if needed.
                    mTagsCount = DocumentTagsCollection.Count;
                    mTagsCountIsValid = true;
                }
                return mTagsCount;
            }
        }

        private int mCopyHoldersCount;
        private bool mCopyHoldersCountIsValid;

        public int CopyHoldersCount
        {
            get
            {
                if (!mCopyHoldersCountIsValid)
                {
                    // Cached copy-holder count, also set from SelectDocumentUpdateData on a lazy
                    // fetch.
                    mCopyHoldersCount = CopyHoldersCollection.Count;
                    mCopyHoldersCountIsValid = true;
                }
                return mCopyHoldersCount;
            }
        }

        private int mNotifiedOnlyCount;
        private bool mNotifiedOnlysCountIsValid;

        public int NotifiedOnlysCount
        {
            get
            {
                if (!mNotifiedOnlysCountIsValid)
                {
                    // Notified-only count, cleared only by that collection's first load.
                    mNotifiedOnlyCount = NotifiedOnlyCollection.Count;
                    mNotifiedOnlysCountIsValid = true;
                }
                return mNotifiedOnlyCount;
            }
        }

        public void Distribute()
        {
            // Copy holders are distributed before notified-only entries, and both collections load
            // on demand.
            CopyHoldersCollection.Distribute();
			NotifiedOnlyCollection.Distribute();
			
        }

        public void AcknowledgeCurrentUser()
        {
            // Only the copy holders carry acknowledgement.
            CopyHoldersCollection.AcknowledgeCurrentUser();
        }

        public bool HasActiveRevision
        {
            // Depends on RevisionsCollection, which is filled only for fetched documents and new
            // revisions.
            get { return mRevisionsCollection.HasActiveRevision(); }
        }

        public bool HasDraftRevision
        {
            get { return mRevisionsCollection.HasDraftRevision(); }
        }

        public string HasDraftText
        {
            get
            {
                // Resource text chosen from HasDraftRevision.
                if (HasDraftRevision)
                    return Strings.SHasDraftRevisionText;
                else
                    return Strings.SNoDraftRevisionText;
            }
        }

        public bool IsUnderReview
        {
            // Reads the reviews field directly, so the reviews must already be loaded.
            get { return mDocumentReviewsCollection.IsReviewInProgress; }
        }

        public string IsUnderReviewText
        {
            get
            {
                // Uses the same two strings as HasDraftText, keyed on IsUnderReview.
                if (IsUnderReview)
                    return Strings.SHasDraftRevisionText;
                else
                    return Strings.SNoDraftRevisionText;
            }
        }

        public bool HasDraftApprovedRevision
        {
            // Asks the revision summaries, with the same precondition as HasActiveRevision.
            get { return mRevisionsCollection.HasDraftApprovedRevision(); }
        }

        public string HasDraftApprovedText
        {
            get
            {
                if (HasDraftApprovedRevision)
                    return Strings.SHasDraftApprovedRevisionText;
                else
                    return Strings.SNoDraftApprovedRevisionText;
            }
        }

        public bool UseDraftApproved
        {
            get
            {
                // Queries the approval templates for this document type on every read, without
                // caching. It is true only if at least one template comes back and the first one
                // has UseDraftApproved set.
                SimpleCondition condition = new SimpleCondition("DocumentType.ID", Operator.Equals, DocumentTypeID);
                ApprovalTemplatesList loadedList = ApprovalTemplatesList.GetApprovalTemplatesList(condition);
                return loadedList.Count > 0 && loadedList[0].UseDraftApproved;
            }
        }

        /// <summary>
        /// Gets a value indicating if the document is checked out
        /// </summary>
        public bool IsCheckedOut
        {
            // The document counts as checked out whenever the check-out info holds a person ID
            // other than -1.
            get { return this.mCheckOutInfo.CheckOutPersonID != -1; }
        }

        /// <summary>
        /// Check-out details. They are created empty in the constructor and filled in
        /// FetchChildren. DocumentCheckOut channel events clear or update them, and CopyValuesTo
        /// copies them.
        /// </summary>
        private DocumentCheckOutInfo mCheckOutInfo;

        public DocumentCheckOutInfo CheckOutInfo
        {
            get { return mCheckOutInfo; }
        }

        public bool IsCheckedOutByMe
        {
            // Compares against the current user's ID only when a check-out exists.
            get { return IsCheckedOut && mCheckOutInfo.CheckOutPersonID == IdentityUtils.GetCurrentUserID(); }
        }

        private DocumentRevisionCheckOut mDocumentRevisionCheckOut;

        /// <summary>
        /// Gets the CheckOut record for this revision. Is never null
        /// </summary>
        public DocumentRevisionCheckOut DocumentRevisionCheckOut
        {
            get
            {
                // Created on first use for the current revision ID, so it is never null.
                // FetchChildren fetches into it and DoUpdateChildCollections saves it.
                if (mDocumentRevisionCheckOut == null)
                {
                    mDocumentRevisionCheckOut = DocumentRevisionCheckOut.NewDocumentRevisionCheckOut(ID, true);
                }
                return mDocumentRevisionCheckOut;
            }
        }

		/// <summary>
        /// Gets a value indicating whether this document has tags that are unresolved.
        /// </summary>
        public bool HasTags
        {
            get 
            {
                // Counts the loaded tags when they are available; otherwise it falls back on
                // mHasTags.
                if (DocumentTagsCollectionLoaded)
                    return mDocumentTagsCollection.Count > 0;

                return mHasTags;
            }
        }

        public void SetRequiredApplyAttachment(bool isRequiredCopy, int sourceParentID)
        {
            // DoAfterCommit acts on these values once and then resets them with (false, -1).
            _isRequiredCopy = isRequiredCopy;
            _sourceParentId = sourceParentID;
        }

        internal void AddImplementedChangeRequest(ChangeRequest changeRequest)
        {
            // The list is created on first use because DoBeforeUpdate sets it back to null. The
            // same ID may be added more than once.
            if (mImplementedChangeRequestIDs == null)
            {
                mImplementedChangeRequestIDs = new ArrayList();
            }
            mImplementedChangeRequestIDs.Add(changeRequest.ID);
        }

        internal bool WasChangeRequestImplemented(ChangeRequest changeRequest)
        {
            // False when nothing has been recorded since the last save started.
            return mImplementedChangeRequestIDs != null && mImplementedChangeRequestIDs.Contains(changeRequest.ID);
        }
		
		internal void UpdateReviewDate(DateTime lastReviewDate)
        {
            // DateTime.MinValue stands for no review date, and then nothing changes.
            if (lastReviewDate == DateTime.MinValue)
                return;
            if (mDocumentTypeReviewPeriodDuration > 0)
            {
                // Adds the type's review period in months and writes the result through
                // ReviewDate, so the change marks the object dirty. A 12-month period moves the
                // review date one year past lastReviewDate. The "g" format drops seconds before
                // the SmartDate parses the text back.
                this.ReviewDate = lastReviewDate.AddMonths(mDocumentTypeReviewPeriodDuration).ToString("g");
            }
        }
        
        private void CalcApprovalProperties()
        {
            // Runs once until invalidated. With no cycle, only the valid flag is set and the
            // status keeps its last value.
            if( !mLastCycleValid )
            {
                ApprovalCycle lastCycle = ApprovalCyclesCollection.GetLastCycle();
                if( lastCycle != null )
                {
                    mLastCycleStatusID = lastCycle.StatusID;
                    // If Document is draft but distributed, set submission date to last cycle start date
                    if (StatusID == DocumentStatus.Draft && lastCycle.Submitted)
                    {
                        // Uses the cycle's StartDate text, which the SmartDate parses.
                        mSubmissionDate.Text = lastCycle.StartDate;
                    }
                }
                mLastCycleValid = true;
            }
        }

        /// <summary>
        /// Used when a new document is based on an existing one. It copies type, owner and author,
        /// then appends copy holders, notified-only entries without archived people, and related
        /// items, then approvers. Number, title and user-defined fields are not copied. The target
        /// collections must exist, which the private constructor guarantees.
        /// </summary>
        private void CopyFromExisting( Document existing )
        {
            this.mDocumentTypeID = existing.DocumentTypeID;
            this.mDocumentTypeDescription = existing.DocumentTypeDescription;
            this.mOwnerPersonID = existing.OwnerPersonID;
            this.mOwnerPersonName = existing.OwnerPersonName;
            this.mAuthorPersonID = existing.AuthorPersonID;
            this.mAuthorPersonName = existing.AuthorPersonName;
            
            // Copy holders
            mCopyHoldersCollection.Add( existing.CopyHoldersCollection );
            //Notified-Only
            mNotifiedOnlyCollection.Add(GetNotifiedOnlyCollectionWithoutArchivedUsers(existing.NotifiedOnlyCollection));
            // Denormalized related items
            mDocumentRelatedDocumentsCollection.Add( existing.DocumentRelatedDocumentsCollection );
            mDocumentRelatedDepartmentsCollection.Add( existing.DocumentRelatedDepartmentsCollection );
            mDocumentRelatedProcessesCollection.Add( existing.DocumentRelatedProcessesCollection );
            mDocumentRelatedStandardsCollection.Add( existing.DocumentRelatedStandardsCollection );
            // Approvers
            ApplyApprovers( existing );
        }

        /// <summary>
        /// Prepares a new revision of the same document. It copies DocumentID, number, type, title,
        /// owner, author, keywords and user-defined fields, and bumps the revision label from the
        /// source's. The flags choose whether approvers, copy holders and notified-only entries
        /// come across. The source becomes both AffectedDocument and PreviousRevision, so the next
        /// save also updates it in the same transaction.
        /// </summary>
        private void ReviseDocument(Document document, bool includeApprovers = true, bool includeCopyHolders = true, bool includeNotifiedOnlys = true)
        {
            mDocumentID = document.DocumentID;
            mNumber = document.Number;
            mDocumentTypeID = document.DocumentTypeID;
            mDocumentTypeDescription = document.DocumentTypeDescription;
            // Bumped from the source's own label, not from the highest label stored for the
            // document.
            mRevisionReference = GetNewRevisionReference( document.RevisionReference );
            mUserDefinedField1ID = document.UserDefinedField1ID;
            mUserDefinedField1Description = document.UserDefinedField1Description;
            mUserDefinedField2ID = document.UserDefinedField2ID;
            mUserDefinedField2Description = document.UserDefinedField2Description;
            mUserDefinedField3ID = document.UserDefinedField3ID;
            mUserDefinedField3Description = document.UserDefinedField3Description;
            mUserDefinedField4ID = document.UserDefinedField4ID;
            mUserDefinedField4Description = document.UserDefinedField4Description;
            mUserDefinedField5PersonID = document.UserDefinedField5PersonID;
            mUserDefinedField5PersonName = document.UserDefinedField5PersonName;
            mTitle = document.Title;
            mOwnerPersonID = document.OwnerPersonID;
            mOwnerPersonName = document.OwnerPersonName;
            mAuthorPersonID = document.AuthorPersonID;
            mAuthorPersonName = document.AuthorPersonName;
            mKeywords = document.Keywords;

            // ApplyApprovers does nothing if DataPortal_Create already added a cycle from the
            // type's approval template.
            if (includeApprovers)
            {
                // Approvers
                ApplyApprovers(document);
            }
            if (includeCopyHolders)
            {
                // Copy holders
                mCopyHoldersCollection.Add(document.CopyHoldersCollection);
            }
            if (includeNotifiedOnlys)
            {
                //Notified-Only
                mNotifiedOnlyCollection.Add(GetNotifiedOnlyCollectionWithoutArchivedUsers(document.NotifiedOnlyCollection));
            }

            AffectedDocument = document;
            PreviousRevision = document;
        }

        public NotifiedOnlyCollection GetNotifiedOnlyCollectionWithoutArchivedUsers()
        {
            // Filters the document's own field directly, so the collection must already be loaded.
            return  GetNotifiedOnlyCollectionWithoutArchivedUsers(mNotifiedOnlyCollection);
        }

        private NotifiedOnlyCollection GetNotifiedOnlyCollectionWithoutArchivedUsers(NotifiedOnlyCollection source)
        {
            // Works on a clone so the source collection keeps its archived entries. If the clone
            // is not a NotifiedOnlyCollection, the unfiltered source is returned.
            NotifiedOnlyCollection result = source.Clone() as NotifiedOnlyCollection;
            if (result == null)
                return source;
            // Walks backwards so RemoveAt does not shift entries not yet visited. For [A archived,
            // B, C archived] it removes index 2, keeps index 1, removes index 0 and leaves [B].
            for (int i = result.Count - 1; i >= 0; i--)
            {
                NotifiedOnly item = result[i];
                if (item.PersonIsArchived)
                {
                    result.RemoveAt(i);
                }
            }
            return result;
        }

        private void ApplyApprovers( Document basedOn )
        {
            // Copies approvers only for a non-active revision that has no cycle yet. A draft whose
            // type has an approval template already got a template cycle in
            // ApplyPropertiesFromExisting, so Count is 1 and the existing approvers are skipped.
            if (!this.mStatusID.Equals( DocumentStatus.Active ) && this.mApprovalCyclesCollection.Count == 0 )
            {
                ApprovalCycle newApprovalCycle = this.mApprovalCyclesCollection.AddNewApprovalCycle();
                ApprovalCycle cycle = basedOn.ApprovalCyclesCollection.GetLastCycle();
                // When the source has no cycles, the new cycle stays empty.
                if( cycle != null )
                {
                    newApprovalCycle.ApprovalItemsCollection.Add( cycle.ApprovalItemsCollection );
                }
            }
        }

        public void ApplyAttachmentDefaults(DocumentType documentType, DocumentStatus documentStatus)
        {
            // A null type changes nothing.
            if (documentType != null)
            {
                switch (documentType.AttachmentStorageType)
                {
                    // Embedded storage only needs the storage type and an admin-specified
                    // definition.
                    case FileStorageType.SystemManagedEmbed:
                        DocumentAttachment.StorageType = FileStorageType.SystemManagedEmbed;
                        DocumentAttachment.StorageOptionsDefinition = StorageOptionsDefinition.AdminSpecified;
                        break;
                    case FileStorageType.SystemManagedLinked:
                        DocumentAttachment.StorageType = FileStorageType.SystemManagedLinked;
                        DocumentAttachment.StorageOptionsDefinition = StorageOptionsDefinition.AdminSpecified;
                        // Linked storage also takes a target path and a unique-folder setting
                        // chosen by status. Draft and DraftApproved share the draft settings, and
                        // any other status keeps the current values.
                        switch (documentStatus)
                        {
                            case DocumentStatus.Draft:
                            case DocumentStatus.DraftApproved:
                                DocumentAttachment.TargetLocation = documentType.DraftDefaultPath;
                                DocumentAttachment.UseUniqueFolder = documentType.DraftUseUniqueFolder;
                                break;
                            case DocumentStatus.Active:
                                DocumentAttachment.TargetLocation = documentType.ActiveDefaultPath;
                                DocumentAttachment.UseUniqueFolder = documentType.ActiveUseUniqueFolder;
                                break;
                            case DocumentStatus.Inactive:
                                DocumentAttachment.TargetLocation = documentType.InactiveDefaultPath;
                                DocumentAttachment.UseUniqueFolder = documentType.InactiveUseUniqueFolder;
                                break;
                            case DocumentStatus.Obsolete:
                                DocumentAttachment.TargetLocation = documentType.ObsoleteDefaultPath;
                                DocumentAttachment.UseUniqueFolder = documentType.ObsoleteUseUniqueFolder;
                                break;
                            default:
                                break;
                        }
                        break;
                    // Other storage types leave the attachment as it is.
                    default:
                        break;
                }
            }
        }

        private bool IsDocumentNumberDuplicate()
        {
            // Counts rows with the same number but a different Document.ID, so other revisions of
            // this document never count as duplicates.
            Conjunction condition = new Conjunction(new Condition[] { new SimpleCondition("Document.ID", Operator.NotEquals, mDocumentID),
                                                                      new SimpleCondition( "Document.Number", Operator.Equals, mNumber ) });

            RecordsCount dups = RecordsCount.GetRecordsCount(condition, "Document");
            return dups.Count > 0;
        }

        internal int GetActionNumber()
        {
            // Next free action number: the largest existing number plus one, or 1 when the helper
            // reports a negative value. A largest number of 4 gives 5. It reads the field, so the
            // actions must be loaded.
            int maxActionNumber = mDocumentActionsCollection.GetLargestActionNumber();
            if (maxActionNumber < 0)
            {
                return 1;
            }
            else
            {
                return maxActionNumber + 1;
            }
        }

        private bool IsRevisionReferenceDuplicateDB()
        {
            // Database check for another revision of the same DocumentID, with a different
            // revision ID, carrying the same label.
            Conjunction condition = new Conjunction( new Condition[] { new SimpleCondition( "Document.Revision.DocumentID", Operator.Equals, DocumentID ),
                                                                       new SimpleCondition( "Document.Revision.ID", Operator.NotEquals, this.ID ),
                                                                       new SimpleCondition( "Document.Revision.RevisionReference", Operator.Equals, mRevisionReference ) } );
            RecordsCount dups = RecordsCount.GetRecordsCount( condition, "Document" );
            return dups.Count > 0;
        }

        private bool IsRevisionReferenceDuplicate()
        {
            // In-memory check against RevisionsCollection, used by CheckSimpleRules without a
            // query. An empty collection finds nothing.
            foreach (RORevision revision in mRevisionsCollection )
            {
                if (revision.ID != this.ID && revision.RevisionReference == mRevisionReference)
                {
                    return true;
                }
            }

            return false;
        }

        private bool DocumentHasAnotherDraftRevision()
        {
            // Looks for another revision of the same document that is still in Draft.
            // CheckDelayedRules runs it only while this revision is Draft.
            Conjunction condition = new Conjunction( new Condition[] { new SimpleCondition( "Document.Revision.StatusID", Operator.Equals, (int)DocumentStatus.Draft ),
                                                                       new SimpleCondition( "Document.ID", Operator.Equals, mDocumentID ),
                                                                       new SimpleCondition( "Document.Revision.ID", Operator.NotEquals, this.ID ) } );
            RecordsCount dups = RecordsCount.GetRecordsCount( condition, "Document" );
            return dups.Count > 0;
        }

        private bool DocumentHasAnotherDraftApprovedRevision()
        {
            // The same query for DraftApproved, run only while this revision has that status.
            Conjunction condition = new Conjunction(new Condition[] { new SimpleCondition( "Document.Revision.StatusID", Operator.Equals, (int)DocumentStatus.DraftApproved ),
                                                                      new SimpleCondition( "Document.ID", Operator.Equals, mDocumentID ),
                                                                      new SimpleCondition( "Document.Revision.ID", Operator.NotEquals, this.ID ) } );
            RecordsCount dups = RecordsCount.GetRecordsCount(condition, "Document");
            return dups.Count > 0;
        }

        private bool DocumentHasAnotherActiveRevision()
        {
            // With an affected document that is not Active, the query is skipped and the rule
            // passes.
            if (AffectedDocument != null && AffectedDocument.StatusID != DocumentStatus.Active)
            {
                return false;
                // Unless we are distributing a draft and substituting it for its obsolete predecessor, we can have more than one active doc
            }
            Conjunction condition = new Conjunction(new Condition[] { new SimpleCondition("Document.Revision.StatusID", Operator.Equals, (int)DocumentStatus.Active),
                                                                      new SimpleCondition("Document.ID", Operator.Equals, mDocumentID),
                                                                      new SimpleCondition("Document.Revision.ID", Operator.NotEquals, this.ID) });
            RecordsCount dups = RecordsCount.GetRecordsCount(condition, "Document");
            return dups.Count > 0;
        }

        private void UpdateDocumentProperties( Document document )
        {
            // Ignores updates for other documents, for this same revision, and any update while
            // the object is being edited (EditLevel above 0). Unsaved edits are therefore not
            // overwritten by another instance's data.
            if(document.DocumentID != this.mDocumentID || document.ID == this.ID || EditLevel > 0)
            {
                return; // We don't care if its my own document object we are getting
            }
            bool positiveChanges = false;
            bool negativeChanges = false;
            // Copies the fields that belong to the parent document rather than to the revision.
            // This counts as a negative change: it raises EndUpdate but does not reset caches.
            if(document.mDocVersion != this.mDocVersion)
            {
                mNumber = document.Number;
                mDocumentTypeID = document.DocumentTypeID;
                mDocumentTypeDescription = document.DocumentTypeDescription;
                mUserDefinedField1ID = document.UserDefinedField1ID;
                mUserDefinedField1Description = document.UserDefinedField1Description;
                mUserDefinedField2ID = document.UserDefinedField2ID;
                mUserDefinedField2Description = document.UserDefinedField2Description;
                mUserDefinedField3ID = document.UserDefinedField3ID;
                mUserDefinedField3Description = document.UserDefinedField3Description;
                mUserDefinedField4ID = document.UserDefinedField4ID;
                mUserDefinedField4Description = document.UserDefinedField4Description;
                mUserDefinedField5PersonID = document.UserDefinedField5PersonID;
                mUserDefinedField5PersonName = document.UserDefinedField5PersonName;
                negativeChanges = true;
            }
            // Each child collection is merged only when it is loaded on both sides, and the merge
            // reports whether anything changed.
            if( this.DocumentActionsCollectionLoaded && document.DocumentActionsCollectionLoaded )
            {
                positiveChanges |= mDocumentActionsCollection.UpdateDocumentActions( document.DocumentActionsCollection );
            }
            if (this.ChangeRequestsCollectionLoaded && document.ChangeRequestsCollectionLoaded)
            {
                positiveChanges |= mChangeRequestsCollection.UpdateDocumentChangeRequests(document.ChangeRequestsCollection);
            }
            if( this.DocumentReviewsCollectionLoaded && document.DocumentReviewsCollectionLoaded )
            {
                positiveChanges |= mDocumentReviewsCollection.UpdateDocumentReviews( document.DocumentReviewsCollection );
            }
            if( this.DocumentRelatedDepartmentsCollectionLoaded && document.DocumentRelatedDepartmentsCollectionLoaded )
            {
                positiveChanges |= mDocumentRelatedDepartmentsCollection.UpdateDocumentRelatedDepartments( document.DocumentRelatedDepartmentsCollection );
            }
            if( this.DocumentRelatedDocumentsCollectionLoaded && document.DocumentRelatedDocumentsCollectionLoaded )
            {
                positiveChanges |= mDocumentRelatedDocumentsCollection.UpdateDocumentRelatedDocuments( document.DocumentRelatedDocumentsCollection );
            }
            if( this.DocumentRelatedProcessesCollectionLoaded && document.DocumentRelatedProcessesCollectionLoaded )
            {
                positiveChanges |= mDocumentRelatedProcessesCollection.UpdateDocumentRelatedProcesses( document.DocumentRelatedProcessesCollection );
            }
            if( this.DocumentRelatedStandardsCollectionLoaded && document.DocumentRelatedStandardsCollectionLoaded )
            {
                positiveChanges |= mDocumentRelatedStandardsCollection.UpdateDocumentRelatedStandards( document.DocumentRelatedStandardsCollection );
            }
            // Revisions are merged without a loaded check.
            positiveChanges |= mRevisionsCollection.UpdateDocumentRevisions( document.RevisionsCollection );

            // Any merged child change resets the calculated values before listeners hear
            // EndUpdate.
            if (positiveChanges)
            {
                ResetCalculatedValues();
            }

            if( positiveChanges || negativeChanges )
            {
                NotifyEvent( "EndUpdate", this );
            }
        }

        private void SetReviewDate()
        {
            // Never overwrites an existing review date, and needs an active date to count from.
            if (!mTargetReviewDate.IsEmpty)
                return;
            if (mActiveDate.IsEmpty)
                return;
            // Looks up the document type. With a 24-month period, the review date becomes the
            // active date plus two years. A type ID of zero or less, or a zero period, leaves the
            // date empty.
            DocumentType docType = DocumentType.GetDocumentType(mDocumentTypeID);
            if (docType.ID > 0 && docType.ReviewPeriodDuration > 0)
            {
                mTargetReviewDate.Date = mActiveDate.Date.AddMonths(docType.ReviewPeriodDuration);
            }
        }

        private void NotifyCheckOutChanged()
        {
            // Listeners get CheckOutChanged with true as the value.
            NotifyEvent("CheckOutChanged", true);
        }

		#region Large Attachment

        /// <summary>
        /// Attachments of every revision, collected before a delete-all save so their physical
        /// files can be removed after the commit.
        /// </summary>
        private List<ILargeAttachment> _deletedRevisionsAttachment;
        private void GetAllDeletedRevisionsAttachment()
        {
            // Fetches each revision by ID, one load per revision, to reach both of its
            // attachments.
            _deletedRevisionsAttachment = new List<ILargeAttachment>();
            foreach (RORevision revision in RevisionsCollection)
            {
                Document doc = GetDocument(revision.ID);
                if (doc != null)
                {
                    if (doc.DocumentAttachment != null)
                    {
                        _deletedRevisionsAttachment.Add(doc.DocumentAttachment);
                    } 
                    if (doc.DocumentChangeAttachment != null)
                    {
                        _deletedRevisionsAttachment.Add(doc.DocumentChangeAttachment);
                    }
                }
            }
        }

        private void DeleteLargeAttachmentItem()
        {
            // Delete-all path: removes the files of every collected revision attachment, then each
            // change request's attachment files.
            if (_isDeleteAllRevisions)
            {
                if (_deletedRevisionsAttachment != null)
                {
                    foreach (ILargeAttachment attachment in _deletedRevisionsAttachment)
                    {
                        attachment.HandleDeleteLargeAttachmentPhysicalFile();
                    }
                    _deletedRevisionsAttachment.Clear();
                }
                foreach (ChangeRequest changeRequest in ChangeRequestsCollection)
                {
                    changeRequest.ChangeRequestAttachment.HandleDeleteLargeAttachmentPhysicalFile();
                }
            }
            else
            {
                // Single-revision path. A deleted revision removes both of its attachments' files.
                // Every save then cleans the files of individually removed items, including those
                // of change requests, and finally handles deleted change requests.
                if (_isDeleteRevision)
                {
                    DocumentAttachment.HandleDeleteLargeAttachmentPhysicalFile();
                    DocumentChangeAttachment.HandleDeleteLargeAttachmentPhysicalFile();
                }
                DocumentAttachment.HandleDeletedIndividualLargeAttachmentPhysicalFile();
                DocumentChangeAttachment.HandleDeletedIndividualLargeAttachmentPhysicalFile();
                foreach (ChangeRequest changeRequest in ChangeRequestsCollection)
                {
                    changeRequest.ChangeRequestAttachment.HandleDeletedIndividualLargeAttachmentPhysicalFile();
                }
                ChangeRequestsCollection.HandleDeleteInvididualChangeRequest();
            }
        }			
        #endregion
        #endregion
        #region Factory Methods

		/// <summary>
        /// Creates a new blank Document. 
        /// </summary>
        public static Document NewDocument()
        {
            // Builds the object directly through the private constructor with a new session ID, so
            // no DataPortal_Create runs. There is no number from the document type and no
            // template, only one empty approval cycle.
            Document doc = new Document(Session2.NewID);
            doc.ApprovalCyclesCollection.AddNewApprovalCycle();
            return doc;
        }

        public static Document NewDocument(ListDictionary additionalInfo)
        {
            Document doc = NewDocument();
            
            // Null or empty info leaves the blank document as it is.
            if(additionalInfo != null && additionalInfo.Count > 0)
            {
                doc.ApplyAdditionalInfo(additionalInfo);
            }

            return doc;
        }

        private void ApplyAdditionalInfo(ListDictionary additionalInfo)
        {
            if(additionalInfo != null)
            {
                // Only the "AttachmentItem" key is read, and its string path is converted to a
                // universal name before it is added.
                if(additionalInfo.Contains("AttachmentItem"))
                {
                    string source = FileUtilities.GetUniversalName(additionalInfo["AttachmentItem"] as string);
                    // BeginUpdate and EndUpdate bracket the addition, with EndUpdate in finally so
                    // a failing AddFiles still closes the update.
                    this.DocumentAttachment.AttachmentItems.BeginUpdate();
                    try
                    {
                        AttachmentItemsProcessor processor = new AttachmentItemsProcessor();
                        processor.AddFiles(this.DocumentAttachment, new string[] { source });
                        // A blank attachment name takes the first item's file name without its
                        // extension, so Manual.docx becomes Manual.
                        if (this.DocumentAttachment.Name.Trim().Length == 0 && this.DocumentAttachment.AttachmentItems.Count > 0)
                        {
                            this.DocumentAttachment.Name = System.IO.Path.GetFileNameWithoutExtension(this.DocumentAttachment.AttachmentItems[0].SourceLocation);
                        }

                    }
                    finally
                    {
                        this.DocumentAttachment.AttachmentItems.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new blank Document. 
        /// </summary>
		/// <param name="active"> true if new document status is active</param>
        public static Document NewDocument(bool active)
        {
		  Document doc = NewDocument();
		  
		  // Fields are set directly, so no StatusChanged or dirty notification runs, and the
		  // active date becomes today.
		  if(active)
		  {
		      doc.mStatusID = DocumentStatus.Active;
              doc.mActiveDate.Date = DateTime.Today;
		  }
		  
		  return doc;
        }

        /// <summary>
        /// Creates a new Document based on an existing document
        /// </summary>
        public static Document NewDocument( Document existing )
        {
            // Active sources produce active documents, and all others produce drafts.
            return NewDocument( existing, existing.StatusID == DocumentStatus.Active );
        }

        /// <summary>
        /// Creates a new Document based on an existing document, indicating whether its an active document
        /// </summary>
        public static Document NewDocument( Document existing, bool isActive )
        {
            // Creation runs DataPortal_Create with the type ID, a new ID and the active flag. That
            // sets the new number and, for drafts, template approvers. The status is then set
            // directly and the source copied in.
            Document newDocument = (Document)Session2.Instance().NewObject( new ApproverTemplateCriteria( existing.DocumentTypeID, Session2.NewID, isActive, !isActive ) );
            newDocument.mStatusID = isActive ? DocumentStatus.Active : DocumentStatus.Draft;
            newDocument.CopyFromExisting( existing );
            if( isActive ){ newDocument.mActiveDate.Date = DateTime.Today; }
            return newDocument;
        }

        /// <summary>
        /// Creates a new Document based on an existing document
        /// </summary>
        public static Document NewDocument( int existingDocumentID )
        {
            // DataPortal_Create fetches the source by ID, copies it and keeps its status.
            return (Document)Session2.Instance().NewObject( new BasedOnDocumentCriteria( existingDocumentID ) );
        }

        /// <summary>
        /// Creates a new Document by inheriting the properties of an existing document
        /// </summary>
        public static Document NewRevision(Document existing)
        {
            // This overload always asks for an active revision, with approvers, copy holders and
            // notified-only entries included.
            return NewRevision(existing, true, true, true, true);
        }
       
        /// <summary>
        /// Creates a new Document by inheriting the properties of an existing document
        /// </summary>
        public static Document NewRevision(Document existing, bool active,
                bool includeApprovers = true, bool includeCopyHolders = true,
                bool includeNotifiedOnlys = true)
        {
            // NewRevisionCriteria makes DataPortal_Create skip number generation, load the
            // existing revisions and apply attachment defaults, plus template approvers for a
            // draft. A draft result keeps the Draft default status.
            Document newDocument = (Document)Session2.Instance().NewObject( new NewRevisionCriteria( existing.DocumentID, existing.DocumentTypeID, Session2.NewID, active ) );
            if( active ){ newDocument.mStatusID = DocumentStatus.Active; }
            newDocument.ReviseDocument(existing, includeApprovers, includeCopyHolders, includeNotifiedOnlys);
            return newDocument;
        }

        #endregion

        #region Data Access

		/// <summary>
		/// Gets a Document, based on its ID.
		/// </summary>
        public static Document GetDocument( int ID )
        {
            // Reads by revision ID with SelectDocumentByPK; when no row matches, Fetch sets the ID
            // to -1.
            return (Document)Session2.Instance().GetObject( new Criteria( ID ) );
        }

        /// <summary>
		/// Gets an Active Document, based on its ID.
		/// </summary>
        public static Document GetActiveDocument( int ID )
        {
            // Same ID, but the Active target picks SelectActiveDocumentByPK.
            return (Document)Session2.Instance().GetObject( new Criteria( ID, DocumentTarget.Active ) );
        }

        public static Document GetActiveDocumentElseDraftApproved(int ID)
        {
            // The ActiveElseDraftApproved target selects
            // SelectDraftApprovedElseActiveDocumentByPK.
            return (Document)Session2.Instance().GetObject(new Criteria( ID, DocumentTarget.ActiveElseDraftApproved));
        }

        public static Document GetInactiveObsoleteDocument(int ID)
        {
            // The InactiveObsolete target selects SelectInactiveObsoleteDocumentByPK.
            return (Document)Session2.Instance().GetObject(new Criteria(ID, DocumentTarget.InactiveObsolete));
        }

        internal static Document GetDocument( SafeDataReader reader )
        {
            // Used for list rows: columns are read by position and the children are left to lazy
            // loading.
            Document doc = new Document();
            doc.Fetch( reader, false );
            return doc;
        }

        #endregion

        #region Class Trappings

        private Document()
        {
            // Reassigns the same defaults the field initializers give, so an object built here
            // starts from a known state.
            this.mNumber = String.Empty;
            this.mDocumentTypeID = -1;
            this.mDocumentTypeDescription = String.Empty;
            this.mUserDefinedField1ID = -1;
            this.mUserDefinedField1Description = String.Empty;
            this.mUserDefinedField2ID = -1;
            this.mUserDefinedField2Description = String.Empty;
            this.mUserDefinedField3ID = -1;
            this.mUserDefinedField3Description = String.Empty;
            this.mUserDefinedField4ID = -1;
            this.mUserDefinedField4Description = String.Empty;
            this.mUserDefinedField5PersonID = -1;
            this.mUserDefinedField5PersonName = String.Empty;
            this.mDocumentID = -1;
            this.mOwnerPersonID = -1;
            this.mOwnerPersonName = String.Empty;
            this.mAuthorPersonID = -1;
            this.mAuthorPersonName = String.Empty;
            this.mRevisionReference = String.Empty;
            this.mTitle = String.Empty;
            this.mStatusID = DocumentStatus.Draft;
            this.mStatusName = String.Empty;
            this.mTargetReviewDate = new SmartDate(true);
            this.mActiveDate = new SmartDate(true);
            this.mChangeDetails = String.Empty;
            this.mKeywords = String.Empty;
            this.mSubmissionDate = new SmartDate(true);
            this.mImplementByDate = new SmartDate(true);
            this.mCreatedByPersonID = -1;
            this.mPersonTrainingEventRenewby = new SmartDate(DateTime.Today, true);
            this.mDateCreated = new SmartDate(true);
            this.mObsoleteDate = new SmartDate(true);
            this.mInactiveDate = new SmartDate(true);
            _sourceParentId = -1;

            // -1 marks the last cycle status as unknown.
            this.mLastCycleStatusID = -1;

            this.mCopyNumberPrefix = "COP";
            this.mCopyNumberSuffix = String.Empty;

            // Every child collection starts empty and non-null, so CopyFromExisting,
            // ReviseDocument and ApplyApprovers can add to them straight away. Fetch and
            // FetchChildren replace them later.
            this.mDocumentAttachment = DocumentAttachment.NewDocumentAttachment();
            this.mDocumentChangeAttachment = DocumentChangeAttachment.NewDocumentChangeAttachment();
            this.mDocumentActionsCollection = DocumentActionsCollection.NewDocumentActionsCollection();
            this.mChangeRequestsCollection = ChangeRequestsCollection.NewChangeRequestsCollection();
            this.mCopyHoldersCollection = CopyHoldersCollection.NewCopyHoldersCollection();
			this.mNotifiedOnlyCollection = NotifiedOnlyCollection.NewNotifiedOnlyCollection();
            this.mApprovalCyclesCollection = ApprovalCyclesCollection.NewApprovalCyclesCollection();
            this.mDocumentReviewsCollection = DocumentReviewsCollection.NewDocumentReviewsCollection();
            this.mDocumentTagsCollection = DocumentTagsCollection.NewDocumentTagsCollection();
            this.mDocumentNotesCollection = DocumentNotesCollection.NewDocumentNotesCollection();
            this.mRevisionsCollection = RevisionsCollection.NewRevisionsCollection();
            this.mDocumentRelatedDocumentsCollection = DocumentRelatedDocumentsCollection.NewDocumentRelatedDocumentsCollection();
            this.mDocumentRelatedProcessesCollection = DocumentRelatedProcessesCollection.NewDocumentRelatedProcessesCollection();
            this.mDocumentRelatedDepartmentsCollection = DocumentRelatedDepartmentsCollection.NewDocumentRelatedDepartmentsCollection();
            this.mDocumentRelatedStandardsCollection = DocumentRelatedStandardsCollection.NewDocumentRelatedStandardsCollection();

            this.mCheckOutInfo = DocumentCheckOutInfo.NewDocumentCheckOutInfo();

            // The client defaults set the revision label to "1". RegisterToObjects runs after all
            // child fields exist, and FetchChildren calls it again after replacing them.
            AssignClientDefaults();
            RegisterToObjects();
        }

        private Document(int ID)
            : this()
        {
            // Chains to the parameterless constructor first, then assigns the revision ID.
            SetID( ID );
        }

        #endregion

		#region Observer Notification

        protected override void OnNotification( EventBase evt )
        {
            // The event is cast without a null check, so only SimpleEvent instances are expected
            // here.
            SimpleEvent e = evt as SimpleEvent;
            if(e.Name.Equals("CopyHoldersInvalid"))
            {
                // Copy-holder changes invalidate the distribution and acknowledgement answers.
                mCanDistributeIsValid = false;
                mCanAcknowledgeIsValid = false;
            }
            else if(e.Name.Equals("ApprovalsInvalid"))
            {
                // Approval changes invalidate the last-cycle values and the respond answer, but
                // not the counts.
                mLastCycleValid = false;
                mCanRespondIsValid = false;
            }
            else if(e.Name.Equals("ApproversCountInvalid"))
            {
                mApproversCountIsValid = false;
            }
            else if(e.Name.Equals("EndUpdate") && ((BacchusBusinessBase)e.Source).IsThisDirty)
            {
                // A dirty EndUpdate from the change attachment announces ChangeAttachmentName.
                // From any other source, it is treated as the main attachment.
                if(e.Source is DocumentChangeAttachment)
                    OnChangeAttachmentNameChanged();
                else
                    OnAttachmentNameChanged();
            }
        }

		#endregion

        #region Notification

        protected override void OnChannelNotification(EventBase evt)
        {
            ChannelEvent e = evt as ChannelEvent;
            // On the Document channel, Added or Updated events from other instances are merged
            // through UpdateDocumentProperties.
            if(e.Channel == "Document")
            {
                if(e.Name == "Added" || e.Name == "Updated")
                {
                    UpdateDocumentProperties(e.Value as Document);
                }
            }
            else if(e.Channel == "DocumentCheckOut")
            {
                // A Deleted check-out event carries the revision ID as an int, and only a match
                // clears this object's check-out info.
                if(e.Name == "Deleted")
                {
                    int ID = (int)e.Value;
                    if(ID == base.ID)
                    {
                        mCheckOutInfo.Clear();
                        NotifyCheckOutChanged();
                    }
                }
                else
                {
                    // Any other check-out event carries a DocumentRevisionCheckOut, which is
                    // applied only when it is for this revision.
                    DocumentRevisionCheckOut info = e.Value as DocumentRevisionCheckOut;
                    if(info != null && info.RevisionID == base.ID)
                    {
                        mCheckOutInfo.UpdateState((DocumentRevisionCheckOut)e.Value);
                        NotifyCheckOutChanged();
                    }
                }
            }
        }

        #endregion
        
        #region CSLAUtils.IHierarchy

        /// <summary>
        /// These explicit IDocument members forward to the base class, exposing its hierarchy
        /// values through the interface.
        /// </summary>
        int IDocument.ParentID
        {
            get { return base.ParentID; }
            set { base.ParentID = value; }
        }

        ArrayList IDocument.ManagedDeletePaths
        {
            get { return base.ManagedDeletePaths; }
            set { base.ManagedDeletePaths = value; }            
        }

        #endregion

        #region MyBase
        /// <summary>
        /// Each member in this region forwards one IDocument call or property to the matching base
        /// member, with no extra logic.
        /// </summary>
        bool IDocument.ContainsWarnings { get { return base.ContainsWarnings; } }

        bool IDocument.IsUpdating { get { return base.IsUpdating; } }

        WarningsCollection IDocument.WarningsCollection { get { return base.WarningsCollection; } }

        SignatureData IDocument.SignatureData { get { return base.SignatureData; } }

        bool IDocument.WasSignatureFailureUserLoggedOut { get { return base.WasSignatureFailureUserLoggedOut; } }

        ArrayList IDocument.UpdatedList { get { return base.UpdatedList; } }

        bool IDocument.IsDeleted { get { return base.IsDeleted; } }

        CSLA.BrokenRules.RulesCollection IDocument.BrokenRulesCollection { get { return base.BrokenRulesCollection; } }

        string IDocument.BrokenRulesString { get { return base.BrokenRulesString; } }
        
        void IDocument.AddUpdatedObject(UpdatedObject updatedObj)
        {
            base.AddUpdatedObject(updatedObj);
        }

        void IDocument.BeginUpdate()
        {
            base.BeginUpdate();
        }

        void IDocument.EndUpdate()
        {
            base.EndUpdate();
        }

        CSLA.BrokenRules.RulesCollection IDocument.GetAllConcurrencyRules()
        {
            return base.GetAllConcurrencyRules();
        }

        CSLA.BrokenRules.RulesCollection IDocument.GetAllSignatureRules()
        {
            return base.GetAllSignatureRules();
        }

        CSLA.BrokenRules.RulesCollection IDocument.GetAllBrokenRules()
        {
            return base.GetAllBrokenRules();
        }

        void IDocument.AddMyBrokenRules(ref CSLA.BrokenRules.RulesCollection rulesCollection)
        {
            base.AddMyBrokenRules(ref rulesCollection);
        }

        WarningsCollection IDocument.GetAllWarnings()
        {
            return base.GetAllWarnings();
        }

        void IDocument.AddMyWarnings(ref WarningsCollection warningsColl)
        {
            base.AddMyWarnings(ref warningsColl);
        }

        WarningsCollection IDocument.GetWarningsCollection()
        {
            return base.GetWarningsCollection();
        }

        bool IDocument.CheckAllRules()
        {
            return base.CheckAllRules();
        }

        bool IDocument.CheckAllWarnings()
        {
            return base.CheckAllWarnings();
        }

        void IDocument.AllowAllSecurity()
        {
            base.AllowAllSecurity();
        }

        Exception IDocument.DataPortal_OnDataPortalException(DataPortalEventArgs args, DataPortalExceptionEventArgs exceptArgs)
        {
            return base.DataPortal_OnDataPortalException(args, exceptArgs);
        }

        void IDocument.Delete()
        {
            base.Delete();
        }

        void IDocument.RemoveRule(string ruleName)
        {
            base.RemoveRule(ruleName);
        }

        /// <summary>
        /// Subscriptions pass straight through to the base IsDirtyChanged event.
        /// </summary>
        event EventHandler IDocument.IsDirtyChanged
        {
            add { base.IsDirtyChanged += value; }
            remove { base.IsDirtyChanged -= value; }
        }
        
        #endregion
        #region Data Access

        /// <summary>
        /// Fetch criteria: a revision ID plus a target that chooses the stored procedure, Revision
        /// by default.
        /// </summary>
        [Serializable]
        private class Criteria : CriteriaBase
        {
            public int mID = -1;
            public DocumentTarget mTarget = DocumentTarget.Revision;

            public Criteria( int ID )
                : base( typeof( Document ) )
            {
                mID = ID;
            }
            
            public Criteria( int ID, DocumentTarget target )
                : this( ID )
            {
                mTarget = target;
            }
        }

        /// <summary>
        /// Create criteria for a copy of an existing document, resolved in DataPortal_Create.
        /// </summary>
        [Serializable]
        public class BasedOnDocumentCriteria : CriteriaBase
        {
            public int ExistingDocumentID { get; private set; }

            public BasedOnDocumentCriteria( int ID )
                : base( typeof( Document ) )
            {
                ExistingDocumentID = ID;
            }
        }

        /// <summary>
        /// Create criteria carrying the document type, the pre-allocated new ID and the active
        /// flag.
        /// </summary>
        [Serializable]
        public class ApproverTemplateCriteria : CriteriaBase
        {
            public int DocumentTypeID;
            public int ID;
            public bool ApplyApprovers;
            public bool IsActive;

            /// <summary>
            /// Defaults ApplyApprovers to the opposite of isActive.
            /// </summary>
            public ApproverTemplateCriteria( int documentTypeID, int newID, bool isActive )
                : this( documentTypeID, newID, isActive, !isActive )
            {
            }

            public ApproverTemplateCriteria( int documentTypeID, int newID, bool isActive, bool applyApprovers )
                : base( typeof( Document ) )
            {
                DocumentTypeID = documentTypeID;
                ID = newID;
                ApplyApprovers = applyApprovers;
                IsActive = isActive;
            }
        }

        /// <summary>
        /// Adds the parent DocumentID. DataPortal_Create checks for this type before treating the
        /// criteria as the base type.
        /// </summary>
        [Serializable]
        public class NewRevisionCriteria : ApproverTemplateCriteria
        {
            public int DocumentID = -1;

            public NewRevisionCriteria( int documentID, int documentTypeID, int ID, bool isActive )
                : base( documentTypeID, ID, isActive )
            {
                DocumentID = documentID;
            }
        }

        /// <summary>
        /// Chooses the stored procedure in Fetch; Revision uses the default branch.
        /// </summary>
        private enum DocumentTarget
        {
            Active,
            Revision,
            ActiveElseDraftApproved,
            InactiveObsolete
        }

        /// <summary>
        /// Handles three criteria types in order. BasedOnDocumentCriteria returns early after
        /// copying the source. NewRevisionCriteria sets the DocumentID and loads the revisions. It
        /// and plain ApproverTemplateCriteria then set the ID and apply the type-based defaults.
        /// </summary>
        protected override void DataPortal_Create( object criteria )
        {
            bool isNew = true;
            // Must be tested first; otherwise the cast to ApproverTemplateCriteria below would
            // throw for it.
            if( criteria is BasedOnDocumentCriteria )
            {
                // Loads the source, then uses its status and type for the defaults. isNew is true,
                // so a fresh number is generated.
                Document existing = GetDocument( ((BasedOnDocumentCriteria)criteria).ExistingDocumentID );
                SetID( Session2.NewID );
                ApplyPropertiesFromExisting( existing.StatusID, existing.DocumentTypeID, true );
                mStatusID = existing.StatusID;
                CopyFromExisting( existing );
                return;
            }
            // Checked before the base criteria so the subtype's extra steps run. isNew false skips
            // generating a new number.
            if( criteria is NewRevisionCriteria )
            {
                mDocumentID = ((NewRevisionCriteria)criteria).DocumentID;
                mRevisionsCollection = RevisionsCollection.GetRevisionsCollection( this );
                isNew = false;
            }
            // Any other criteria type fails this cast with an InvalidCastException.
            ApproverTemplateCriteria crit = (ApproverTemplateCriteria)criteria;
            SetID( crit.ID );
            DocumentStatus status = crit.IsActive ? DocumentStatus.Active : DocumentStatus.Draft;
            ApplyPropertiesFromExisting( status, crit.DocumentTypeID, isNew );
        }

        private void ApplyPropertiesFromExisting( DocumentStatus status, int documentTypeID, bool isNew )
        {
            // Only brand-new documents get a number from the document type settings.
            if( isNew )
            {
                DocumentTypeSettingsFetcher settings = DocumentTypeSettingsFetcher.GetDocumentTypeSettingsFetcher( documentTypeID, true, false, false );
                mNumber = settings.DocumentNumber;
            }
            // Only drafts receive template approvers; active documents get attachment defaults
            // only.
            if( status == DocumentStatus.Draft )
            {
                ApprovalTemplate approvalTemplate = GetApprovalTemplate( documentTypeID );
                if( approvalTemplate != null )
                {
                    GetApprovers( approvalTemplate );
                }
            }
            ApplyAttachmentDefaults( DocumentType.GetDocumentType( documentTypeID ), status );
        }

        protected override void DataPortal_Fetch( object criteria )
        {
            // Expects the private Criteria type.
            Criteria crit = (Criteria)criteria;
            Fetch( crit.mID, crit.mTarget );
        }

        protected override void Fetch( int fetchID )
        {
            // Refetches by revision ID with the default Revision target.
            Fetch(fetchID, DocumentTarget.Revision );
        }

        private void Fetch( int fetchID, DocumentTarget target )
        {
			// Stores the requested ID before the query, so it is kept even if no row is found.
			this.mOID = fetchID;

			using( IDbConnection connection = CreateConnection() )
			{
				connection.Open();
				try
				{
                    string sqlCommand;
                    // Each target maps to one stored procedure. Revision, and any other value,
                    // falls to SelectDocumentByPK.
                    switch (target)
                    {
                        case DocumentTarget.Active:
                            sqlCommand = "SelectActiveDocumentByPK";
                            break;

                        case DocumentTarget.ActiveElseDraftApproved:
                            sqlCommand = "SelectDraftApprovedElseActiveDocumentByPK";
                            break;

                        case DocumentTarget.InactiveObsolete:
                            sqlCommand = "SelectInactiveObsoleteDocumentByPK";
                            break;

                        default:
                            sqlCommand = "SelectDocumentByPK";
                            break;
                    }
                    
                    AdoHelper helper = AdoHelper.CreateHelper( Provider );
                    using( SafeDataReader dataReader = new SafeDataReader( helper.ExecuteReader( connection, sqlCommand, fetchID ) ) )
					{
						try
						{
							// Only the first row is read; with none, the ID is set to -1 to mark
							// the document as not found.
							if( dataReader.Read() )
							{
								this.Fetch(dataReader, true);
							}
							else
							{
								//not found
								SetID(-1);
							}
						}
						finally
						{
							dataReader.Close();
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
        /// Fills fields from the current row, by column name when textBased is true and by ordinal
        /// otherwise. The ordinal branch depends on the result set's column order, including the
        /// three dates at positions 44 to 46, and does not read SignatureCount.
        /// </summary>
        protected override void  Fetch(SafeDataReader reader, bool textBased)
        {
 	        if(textBased)
            {
                SetID( reader.GetInt32( "ID" ) );
                mDocumentID = reader.GetInt32( "DocumentID" );
                mNumber = reader.GetString( "Number" );
                mDocumentTypeID = reader.GetInt32( "DocumentTypeID" );
                mDocumentTypeDescription = reader.GetString( "DocumentTypeDescription" );
                mDocumentTypeReviewPeriodDuration = reader.GetInt32( "DocumentTypeReviewPeriodDuration" );
                mUserDefinedField1ID = reader.GetInt32( "UserDefinedField1ID" );
                mUserDefinedField1Description = reader.GetString( "UserDefinedField1Description" );
                mUserDefinedField2ID = reader.GetInt32( "UserDefinedField2ID" );
                mUserDefinedField2Description = reader.GetString( "UserDefinedField2Description" );
                mUserDefinedField3ID = reader.GetInt32( "UserDefinedField3ID" );
                mUserDefinedField3Description = reader.GetString( "UserDefinedField3Description" );
                mUserDefinedField4ID = reader.GetInt32( "UserDefinedField4ID" );
                mUserDefinedField4Description = reader.GetString( "UserDefinedField4Description" );
                mUserDefinedField5PersonID = reader.GetInt32( "UserDefinedField5PersonID" );
                mUserDefinedField5PersonName = reader.GetString( "UserDefinedField5PersonName" );

                // Copies eight bytes into the existing mDocVersion array instead of allocating a
                // new one.
                reader.GetBytes( "DocumentVersion", 0, mDocVersion, 0, 8 );
                mOwnerPersonID = reader.GetInt32( "OwnerPersonID" );
                mOwnerPersonName = reader.GetString( "OwnerPersonName" );
                mAuthorPersonID = reader.GetInt32( "AuthorPersonID" );
                mAuthorPersonName = reader.GetString( "AuthorPersonName" );
                mRevisionReference = reader.GetString( "RevisionReference" );
                mTitle = reader.GetString( "Title" );
                mStatusID = (DocumentStatus)reader.GetInt32( "StatusID" );
                mStatusName = reader.GetString( "StatusName" );
                // Each date keeps the field's empty-is-min setting when it is rebuilt from the
                // reader.
                mTargetReviewDate = reader.GetSmartDate( "ReviewDate", mTargetReviewDate.EmptyIsMin );
                mActiveDate = reader.GetSmartDate( "ActiveDate", mActiveDate.EmptyIsMin );
                mImplementByDate = reader.GetSmartDate( "ImplementByDate", mImplementByDate.EmptyIsMin );
                mChangeDetails = reader.GetString( "ChangeDetails" );
                mKeywords = reader.GetString( "Keywords" );
                mCreatedByPersonID = reader.GetInt32( "CreatedByPersonID" );
                mSignatureCount = reader.GetInt32( "SignatureCount" );

                // The revision's own version bytes go into the base VersionString array.
                reader.GetBytes( "RevisionVersion", 0, this.VersionString, 0, 8 );

                // Load All Values When All Data For Object On Screen When A Single Row Is Fetched
                //This Values Are In The Doc Summary
                this.mObsoleteDate = reader.GetSmartDate( "ObsoleteDate", mObsoleteDate.EmptyIsMin );
                this.mInactiveDate = reader.GetSmartDate( "InactiveDate", mInactiveDate.EmptyIsMin );
                this.mDateCreated = reader.GetSmartDate( "DateCreated", mDateCreated.EmptyIsMin );
            }
            else
            {
                SetID( reader.GetInt32( 0 ) );
                mDocumentID = reader.GetInt32( 1 );
                mNumber = reader.GetString( 2 );
                mDocumentTypeID = reader.GetInt32( 3 );
                mDocumentTypeDescription = reader.GetString( 4 );
                mDocumentTypeReviewPeriodDuration = reader.GetInt32( 5 );
                mUserDefinedField1ID = reader.GetInt32( 6 );
                mUserDefinedField1Description = reader.GetString( 7 );
                mUserDefinedField2ID = reader.GetInt32( 8 );
                mUserDefinedField2Description = reader.GetString( 9 );
                mUserDefinedField3ID = reader.GetInt32( 10 );
                mUserDefinedField3Description = reader.GetString( 11 );
                mUserDefinedField4ID = reader.GetInt32( 12 );
                mUserDefinedField4Description = reader.GetString( 13 );
                mUserDefinedField5PersonID = reader.GetInt32( 14 );
                mUserDefinedField5PersonName = reader.GetString( 15 );

                reader.GetBytes( 16, 0, mDocVersion, 0, 8 );
                mOwnerPersonID = reader.GetInt32( 17 );
                mOwnerPersonName = reader.GetString( 18 );
                mAuthorPersonID = reader.GetInt32( 19 );
                mAuthorPersonName = reader.GetString( 20 );
                mRevisionReference = reader.GetString( 21 );
                mTitle = reader.GetString( 22 );
                mStatusID = (DocumentStatus)reader.GetInt32( 23 );
                mStatusName = reader.GetString( 24 );
                mTargetReviewDate = reader.GetSmartDate( 25, mTargetReviewDate.EmptyIsMin );
                mActiveDate = reader.GetSmartDate( 26, mActiveDate.EmptyIsMin );
                mImplementByDate = reader.GetSmartDate( 27, mImplementByDate.EmptyIsMin );
                mChangeDetails = reader.GetString( 28 );
                mKeywords = reader.GetString( 29 );
                mCreatedByPersonID = reader.GetInt32( 30 );

                reader.GetBytes( 31, 0, this.VersionString, 0, 8 );

                 // Load All Values When All Data For Object On Screen When A Single Row Is Fetched
                //This Values Are In The Doc Summary
                this.mObsoleteDate = reader.GetSmartDate( 44, mObsoleteDate.EmptyIsMin );
                this.mInactiveDate = reader.GetSmartDate( 45, mInactiveDate.EmptyIsMin );
                this.mDateCreated = reader.GetSmartDate( 46, mDateCreated.EmptyIsMin );
            }

            // Both attachments are rebuilt from the same row, in the same reading mode.
            mDocumentAttachment = DocumentAttachment.GetDocumentAttachment( reader, textBased, this );
            mDocumentChangeAttachment = DocumentChangeAttachment.GetDocumentChangeAttachment( reader, textBased, this );
            AfterFetch();

            // Children and channel registration happen only if mCanView is true at this point;
            // otherwise the collections keep whatever they held before.
            if( mCanView )
            {
                RegisterToChannel( "DocumentCheckOut" );
                RegisterToChannel( "Document" );
                FetchChildren( textBased );
            }
        }

        /// <summary>
        /// Runs after the transaction commits, so the file work here is outside the database
        /// transaction. It copies a requested large attachment and deletes files as the delete
        /// snapshots require. Then it uploads the flagged large files of both attachments and each
        /// change request, marking each upload as successful.
        /// </summary>
        protected override void DoAfterCommit()
        {
            if (_isRequiredCopy)
            {
                // The copy request is cleared right after use, so a later save does not repeat it.
                mDocumentAttachment.PerformCopyForLargeAttachment(_sourceParentId);
                SetRequiredApplyAttachment(false, -1);

            }
            DeleteLargeAttachmentItem();
            if (DocumentAttachment.AttachmentItems.Count > 0)
            {
                foreach (AttachmentItem item in DocumentAttachment.AttachmentItems)
                {
                    if (item.UploadLargeFile)
                    {
                        // Uploads use the revision ID for revision attachments and the change
                        // request's ID for that request's own items.
                        item.UploadLargeFileData(base.ID, item.DisplayFileName);
                        UpdateUploadSuccessAttachmentStatus(item.ID, Attachment.ObjectType.Revision, true);
                    }
                }
                // EndUpdate is called on the item list after the uploads, only when the list had
                // items.
                DocumentAttachment.AttachmentItems.EndUpdate();
            }
            if (DocumentChangeAttachment.AttachmentItems.Count > 0)
            {
                foreach (AttachmentItem item in DocumentChangeAttachment.AttachmentItems)
                {
                    if (item.UploadLargeFile)
                    {
                        item.UploadLargeFileData(base.ID, item.DisplayFileName);
                        UpdateUploadSuccessAttachmentStatus(item.ID, Attachment.ObjectType.RevisionChange, true);
                    }
                }
                DocumentChangeAttachment.AttachmentItems.EndUpdate();
            }
            foreach (ChangeRequest changeRequest in ChangeRequestsCollection)
            {
                if (changeRequest.ChangeRequestAttachment.AttachmentItems.Count > 0)
                {
                    foreach (AttachmentItem item in changeRequest.ChangeRequestAttachment.AttachmentItems)
                    {
                        if (item.UploadLargeFile)
                        {
                            item.UploadLargeFileData(changeRequest.ID, item.DisplayFileName);
                            UpdateUploadSuccessAttachmentStatus(item.ID, Attachment.ObjectType.ChangeRequest, true);
                        }
                    }
                    changeRequest.ChangeRequestAttachment.AttachmentItems.EndUpdate();
                }
            }
        }

        private void UpdateUploadSuccessAttachmentStatus(int id, Attachment.ObjectType objectType, bool status)
        {
            // Opens its own connection rather than joining a transaction, since it runs after the
            // commit. An unknown object type returns without executing anything.
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();

                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    string commandText = string.Empty;
                    switch (objectType)
                    {
                        case Attachment.ObjectType.Revision:
                            commandText = "UpdateRevisionAttachmentItemIsUploadSuccessByID";
                            break;
                        case Attachment.ObjectType.RevisionChange:
                            commandText = "UpdateRevisionChangeAttachmentItemIsUploadSuccessByID";
                            break;
                        case Attachment.ObjectType.ChangeRequest:
                            commandText = "UpdateChangeRequestAttachmentItemIsUploadSuccessByID";
                            break;
                        default:
                            break;
                    }
                    if (string.IsNullOrEmpty(commandText))
                        return;
                    helper.ExecuteNonQuery(connection, commandText, id, status);
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        private void FetchChildren( bool load )
        {
            // Revisions and check-out state are always loaded, whatever the mode.
            mRevisionsCollection = RevisionsCollection.GetRevisionsCollection( this );
			
		    mCheckOutInfo.Fetch( this );
            this.DocumentRevisionCheckOut.Fetch( base.ID );

            // Eager mode loads every child collection and re-registers observers on the new
            // instances.
            if (load)
            {
                mDocumentActionsCollection = DocumentActionsCollection.GetDocumentActionsCollection(this);
                mChangeRequestsCollection = ChangeRequestsCollection.GetChangeRequestsCollection(this);
                mCopyHoldersCollection = CopyHoldersCollection.GetCopyHoldersCollection(this);
				mNotifiedOnlyCollection = NotifiedOnlyCollection.GetNotifiedOnlyCollection(this);
                mApprovalCyclesCollection = ApprovalCyclesCollection.GetApprovalCyclesCollection(this);
                mDocumentReviewsCollection = DocumentReviewsCollection.GetDocumentReviewsCollection(this);
                mDocumentNotesCollection = DocumentNotesCollection.GetDocumentNotesCollection(this);
                mDocumentRelatedDocumentsCollection = DocumentRelatedDocumentsCollection.GetDocumentRelatedDocumentsCollection(this);
                mDocumentRelatedProcessesCollection = DocumentRelatedProcessesCollection.GetDocumentRelatedProcessesCollection(this);
                mDocumentRelatedDepartmentsCollection = DocumentRelatedDepartmentsCollection.GetDocumentRelatedDepartmentsCollection(this);
                mDocumentRelatedStandardsCollection = DocumentRelatedStandardsCollection.GetDocumentRelatedStandardsCollection(this);
                mDocumentTagsCollection = DocumentTagsCollection.GetDocumentTagsCollection(this);
                RegisterToObjects();
            }
            else
            {
                // Lazy Load
                mDocumentActionsCollection = null;
                mChangeRequestsCollection = null;
                mCopyHoldersCollection = null;
				mNotifiedOnlyCollection = null;
                mApprovalCyclesCollection = null;
                mDocumentReviewsCollection = null;
                mDocumentNotesCollection = null;
                mDocumentRelatedDocumentsCollection = null;
                mDocumentRelatedProcessesCollection = null;
                mDocumentRelatedDepartmentsCollection = null;
                mDocumentRelatedStandardsCollection = null;
                mDocumentTagsCollection = null;
                // Lazy mode nulls every collection so the properties load them on demand, and
                // pre-fills the cached counts and flags from one SelectDocumentUpdateData call.
                GetCommandUpdateLogic();
            }

            // Raises the tag warning if HasTags reports tags.
            CheckTaggedStatus();
        }

        /// <summary>
        /// Prepares the save. It clears the implemented change-request list and handles deletion or
        /// the affected document. It schedules removal of a leftover check-out row and stamps the
        /// obsolete and inactive dates. For a delete-all, it also gathers successor data and
        /// attachments.
        /// </summary>
        protected override void DoBeforeUpdate( UpdateEventArgs args )
        {
            base.DoBeforeUpdate( args );
            mImplementedChangeRequestIDs = null;
            // Kept so args.ServerObject can be restored after AffectedDocument's update replaces
            // it.
            Document defaultReturnValue = args.ServerObject as Document;

            if( IsValid )
            {
                if ( IsDeleted && !IsNew )
                {
                    // Deleting a single revision first updates the change requests associated with
                    // this revision and saves them.
                    if(!mDeleteAllRevisions)
                    {
                        ChangeRequestsCollection.UpdateAssociatedChangeRequests(base.ID);
                        ChangeRequestsCollection.Update(this, args);
                    }
                }
                else if( AffectedDocument != null )
                {
                    // The affected document is saved with the same args, inside this object's
                    // transaction.
                    AffectedDocument.Update( this, args );
                    if( AffectedDocument.IsValid )
                    {
                        /* Add Other Objects That Have Changed To Updated List
                            * this is need to obtain information from db upload to tidy up after the server 
                            * Modifies from the updates
                            **/
                        UpdatedObject uo = new UpdatedObject();
                        uo.Type = typeof( Document );
                        uo.ID = AffectedDocument.ID;
                        // Listing the affected document as updated lets the results from the
                        // server be collected for it too.
                        UpdatedList.Add( uo );
                        // Its server state feeds the affected document's audit entry, and the
                        // ServerObject is put back for this object.
                        mAffectedDocumentServerState = args.ServerObject as Document;
                        args.ServerObject = defaultReturnValue;
                    }
                    else
                    {
                        // A failure surfaces as a broken rule on this document rather than as an
                        // exception.
                        BrokenRules.Assert( "DocumentUpdateFailed", String.Format( "Could not update document as document {0} update failed", FriendlyName ), "AffectedDocument", true );
                    }
                }

                //Check if document is check-out by the user and will be checkin after updating the document
                //and set the mDeleteCheckIn = true.
                if (!IsNew && !IsDeleted)
                {
                    // Only Active and DraftApproved revisions are checked. A non-null scalar means
                    // a check-out row exists, and it is removed during the child updates.
                    if (mStatusID == DocumentStatus.Active ||
                        mStatusID == DocumentStatus.DraftApproved)
                    {
                        AdoHelper helper = AdoHelper.CreateHelper(Provider);
                        object result = helper.ExecuteScalar(args.Transaction, "SelectDocumentRevisionCheckOutByRevisionID", ID);

                        if (result != null)
                            mDeleteCheckIn = true;
                    }
                }


                // Dates are stamped only when empty, so an earlier stamp survives later saves.
                if (this.mStatusID == DocumentStatus.Obsolete && this.mObsoleteDate.IsEmpty)
                {
                    this.mObsoleteDate.Date = DateTime.Now;
                }
                if (this.mStatusID == DocumentStatus.Inactive && this.mInactiveDate.IsEmpty)
                {
                    this.mInactiveDate.Date = DateTime.Now;
                }
                // Reactivation clears both dates.
                if (this.mStatusID == DocumentStatus.Active)
                {
                    this.mObsoleteDate.Text = string.Empty;
                    this.mInactiveDate.Text = string.Empty;
                }
            }
            // Runs whether or not the rules passed.
            if(IsDeleted && this.mDeleteAllRevisions)
            {
                // With the server copy available, copy holders and approvers are resolved onto it
                // according to this revision's status.
                Document existingDocumentInfo = args.ServerObject as Document;
                if(existingDocumentInfo != null)
                {
                    ResolveCopyHoldersAndApproversForDeletedDocument(existingDocumentInfo);
                }
                // Collected now, while the revisions can still be fetched.
                GetAllDeletedRevisionsAttachment();
            }

            _isDeleteRevision = IsDeleted;
            _isDeleteAllRevisions = this.mDeleteAllRevisions;
        }

        private void ResolveCopyHoldersAndApproversForDeletedDocument(Document document)
        {
            // Chooses what to restore onto the server copy from this revision's status. Any status
            // outside the five handled ones throws ArgumentException.
            switch (this.StatusID)
            {
                case DocumentStatus.Draft:
                case DocumentStatus.DraftApproved:
                    GetCopyHoldersFromCurrentActiveRevision(document);
                    break;

                case DocumentStatus.Active:
                    GetApproversFromCurrentDraftRevision(document);
                    break;

                case DocumentStatus.Inactive:
                case DocumentStatus.Obsolete:
                    // Try to retrieve copy holders and approvers from current active/draft revisions.
                    // Otherwise clear the list.
                    // Handle copy holders first.
                    if (!GetCopyHoldersFromCurrentActiveRevision(document))
                    {
                        // With no active revision, the copy holders and notified-only entries are
                        // cleared.
                        document.CopyHoldersCollection.Clear();
						document.NotifiedOnlyCollection.Clear();
                    }
                    // Next.  Handle approvers.
                    if (!GetApproversFromCurrentDraftRevision(document))
                    {
                        // With no draft revision, the approval cycles are cleared.
                        document.ApprovalCyclesCollection.Clear();
                    }

                    break;

                default:
                    throw new System.ArgumentException("Unexpected Status value");
            }
        }

        private bool GetApproversFromCurrentDraftRevision(Document document)
        {
            int designatedRevisionID = -1;
            // Logic for handling approvers.
            // Locate distributed or draftapproved revision.  Use latest item if found, or none.
            foreach (RORevision revision in mRevisionsCollection)
            {
                // Draft and DraftApproved both qualify, and the first match wins.
                if (revision.StatusID == (int)DocumentStatus.Draft || revision.StatusID == (int)DocumentStatus.DraftApproved)
                {
                    // Latest match has been retained, no need to worry that we aren't evaluating ApprovalCycles in CycleID order.
                    designatedRevisionID = revision.ID;
                    // This break statement terminates the loop immediately - because the revisions collection was ordered by
                    // descending CreatedDate, there's no need to evaluate the rest of its items.
                    break;
                }
            }
            if (designatedRevisionID > 0)
            {
                // Loads the chosen revision and replaces the target's cycles with that revision's
                // last cycle.
                Document revisionToReturnTo = Document.GetDocument(designatedRevisionID);
                ApprovalCycle lastCycle = revisionToReturnTo.ApprovalCyclesCollection.GetLastCycle();
                document.ApprovalCyclesCollection.Clear();
                document.ApprovalCyclesCollection.Add(lastCycle);
            }
            return designatedRevisionID > 0;
        }

        private bool GetCopyHoldersFromCurrentActiveRevision(Document document)
        {
            int designatedRevisionID = -1;
            // Logic for handling Copyholders.
            // Locate active revision.  Use it's Copyholders.
            foreach (RORevision revision in mRevisionsCollection)
            {
                // There is no break here, so the last Active revision in collection order wins.
                if (revision.StatusID == (int)DocumentStatus.Active)
                {
                    designatedRevisionID = revision.ID;
                }
            }
            if (designatedRevisionID > 0)
            {
                Document revisionToReturnTo = Document.GetDocument(designatedRevisionID);
                CopyHoldersCollection copyHoldersFromRevision = revisionToReturnTo.CopyHoldersCollection;
				NotifiedOnlyCollection NotifiedOnlysFromRevision = revisionToReturnTo.NotifiedOnlyCollection;
                // The target lists are emptied before they are refilled from the active revision.
                document.CopyHoldersCollection.Clear();
				document.NotifiedOnlyCollection.Clear();
                foreach (CopyHolder holder in copyHoldersFromRevision)
                {
                    document.CopyHoldersCollection.Add(holder);
                }

                foreach (NotifiedOnly holder in NotifiedOnlysFromRevision)
                {
                    //If the person is archived reject it. 
                    //Notification to archived users is not required.
                    if (!holder.PersonIsArchived)
                        document.NotifiedOnlyCollection.Add(holder);
                }
            }
            // True when an active revision was found.
            return designatedRevisionID > 0;
        }

        protected override void DoAfterUpdate( UpdateEventArgs args )
        {
            base.DoAfterUpdate( args );

            // The affected document is dropped only when both sides saved validly; otherwise it
            // stays for a retry.
            if(AffectedDocument != null && IsValid && AffectedDocument.IsValid)
            {
                AffectedDocument = null;
            }
            if(IsValid)
            {
                // Renewal is a one-shot request.
                this.mRenewPeronTrainingEvents = false;
				
                if(PreviousRevision != null && PreviousRevision.IsValid)
                    PreviousRevision = null;
            }
            // Check-in is cleared whatever the outcome.
            mDoCheckIn = false;
        }

        protected override void DoDeleteUpdate( AdoHelper helper, UpdateEventArgs args )
        {
            if(!mDeleteAllRevisions)
            {
                // Single revision: DeleteRevisionByPK's scalar result is cast to int, and 0 means
                // no revision is left, so the document row goes too.
                int revisions = (int)helper.ExecuteScalar(args.Transaction, "DeleteRevisionByPK", base.ID);
                if(revisions == 0)
                    // Deleted last revision
                    helper.ExecuteNonQuery(args.Transaction, "DeleteDocumentByPK", mDocumentID);
            }
            else
                //Mark all revisions deleted an exit
                helper.ExecuteNonQuery(args.Transaction, "DeleteDocumentByPK", mDocumentID);
        }

        protected override void DoInsertUpdate( AdoHelper helper, UpdateEventArgs args )
        {
            // Inserts with the insert parameter set and reads back the new revision ID and the
            // DocumentID, which a new document only gets here.
            using( SafeDataReader reader = new SafeDataReader( helper.ExecuteReader( args.Transaction, "InsertNewDocument", GetParametersCollection( BusinessBaseUpdateType.Insert ) ) ) )
            {
                if( reader.Read() )
                {
                    SetID( reader.GetInt32( "ID" ) );
                    mDocumentID = reader.GetInt32( "DocumentID" );
                    // Only the check-out channel is joined after insert; Fetch joins both
                    // channels.
                    RegisterToChannel( "DocumentCheckOut" );
                }
            }
        }

        protected override void DoModifyUpdate( AdoHelper helper, UpdateEventArgs args )
        {
            base.DoModifyUpdate( helper, args );
            // Queues an Updated event on the Document channel, the channel and event name that
            // OnChannelNotification merges in other instances.
            args.AddEvent( "Document", "Updated" );
        }

        protected override void  DoUpdateChildCollections(UpdateEventArgs args)
        {
 	        // Only loaded collections are saved; unloaded ones are left untouched in the database.
 	        if( mDocumentActionsCollection != null )
            {
                mDocumentActionsCollection.Update( this, args );
            }
            if( mChangeRequestsCollection != null )
            {
                mChangeRequestsCollection.Update( this, args );
            }
            if( mCopyHoldersCollection != null )
            {
                mCopyHoldersCollection.Update( this, args );
            }
			if( mNotifiedOnlyCollection != null )
            {
                mNotifiedOnlyCollection.Update( this, args );
            }
            if( mApprovalCyclesCollection != null )
            {
                mApprovalCyclesCollection.Update( this, args );
            }
            if( mDocumentReviewsCollection != null )
            {
                mDocumentReviewsCollection.Update( this, args );
            }
            if( mDocumentNotesCollection != null )
            {
                mDocumentNotesCollection.Update( this, args );
            }
            if( mDocumentRelatedDocumentsCollection != null )
            {
                mDocumentRelatedDocumentsCollection.Update( this, args );
            }
            if( mDocumentRelatedDepartmentsCollection != null )
            {
                mDocumentRelatedDepartmentsCollection.Update( this, args );
            }
            if( mDocumentRelatedProcessesCollection != null )
            {
                mDocumentRelatedProcessesCollection.Update( this, args );
            }
            if( mDocumentRelatedStandardsCollection != null )
            {
                mDocumentRelatedStandardsCollection.Update( this, args );
            }
            if( mDocumentTagsCollection != null )
            {
                mDocumentTagsCollection.Update( this, args );
            }
            // The attachments and the check-out record are saved every time.
            mDocumentAttachment.Update( this, args );
            mDocumentChangeAttachment.Update( this, args );
            this.DocumentRevisionCheckOut.Update( this, args );

            AdoHelper adoHelper = AdoHelper.CreateHelper( Provider );
            // An explicit check-in deletes the row and publishes the deletion, which clears the
            // check-out info on every instance of this revision that receives it.
            if (DoCheckIn)
            {
                adoHelper = AdoHelper.CreateHelper(Provider);
                adoHelper.ExecuteNonQuery(args.Transaction, "DeleteDocumentRevisionCheckOutByRevisionID", ID);
                PublishToChannel("DocumentCheckOut", "Deleted", ID);
            }
			else if (this.mDeleteCheckIn)
            {
                // A leftover check-out found by DoBeforeUpdate is removed without an event, and
                // the flag is consumed.
                adoHelper.ExecuteNonQuery(args.Transaction, "DeleteDocumentRevisionCheckOutByRevisionID", ID);
				this.mDeleteCheckIn = false;
            }
            if (this.RenewPeronTrainingEvents)
            {
                // Fetched inside the transaction; each event is set to renew by the chosen date
                // and saved with the same args.
                this.mAffectedPersonTrainingEvents = AffectedPersonTrainingEventsList.GetAffectedPersonTrainingEventsList(mDocumentID, args.Transaction);
                foreach (AffectedPersonTrainingEvent item in mAffectedPersonTrainingEvents)
                {
                    item.SetToRenew(this.mPersonTrainingEventRenewby.Date);
                    item.Update(this, args);
                }
            }
        }

        public override void RollbackObject()
        {
            base.RollbackObject();
            // A rolled-back new object returns to having no DocumentID.
            if( IsNew )
            {
                this.mDocumentID = -1;
            }
        }

        #endregion

        #region Update

        protected override CriteriaBase NewCriteria()
        {
            // Criteria by revision ID with the default Revision target.
            return new Criteria( ID );
        }

        protected override void ReFetch()
        {
            // Reloads with the Revision target.
            Fetch( ID );
        }

        internal void Update( Document document, UpdateEventArgs args )
        {
            // Runs this object's data-portal update with the caller's UpdateEventArgs;
            // DoBeforeUpdate uses this for AffectedDocument.
            DoDataPortalUpdate( args );
        }

        #endregion

        #region Methods

        /// <summary>
        /// Generates a new revision reference for a revision based on the last revision
        /// </summary>
        public string GetNewRevisionReference()
        {
            // Uses the highest label stored for this DocumentID.
            return GetNewRevisionReference(DocumentID);
        }

        private string GetNewRevisionReference(int documentID)
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    string newRevRef = (string)helper.ExecuteScalar(connection, "SelectMaxRevisionReferenceByDocumentID", documentID);
                    // A null or blank maximum gives "1"; otherwise StringBumper.Bump advances it.
                    if (newRevRef != null && newRevRef.Trim().Length > 0)
                    {
                        return StringBumper.Bump(newRevRef);
                    }
                    else
                    {
                        return "1";
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        public static string GetNewRevisionReference(string oldRevisionReference)
        {
            // Same rule for a given label, without a query.
            if (oldRevisionReference != null && oldRevisionReference.Trim().Length > 0)
            {
                return StringBumper.Bump(oldRevisionReference);
            }
            else
            {
                return "1";
            }
        }

        private ApprovalTemplate GetApprovalTemplate(int documentTypeID)
        {
            // Type IDs that are not positive skip the query and return null.
            if (documentTypeID > 0)
            {
                int approvalTemplateID = -1;
                using (IDbConnection connection = CreateConnection())
                {
                    connection.Open();
                    try
                    {
                        AdoHelper helper = AdoHelper.CreateHelper(Provider);
                        object result = helper.ExecuteScalar(connection, "SelectApprovalTemplateIDByDocumentTypeID", documentTypeID);
                        // A null or DBNull scalar means the type has no template.
                        if (result != null && result != DBNull.Value)
                        {
                            approvalTemplateID = (int)result;
                        }
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
                if (approvalTemplateID != -1)
                {
                    return ApprovalTemplate.GetApprovalTemplate(approvalTemplateID);
                }
            }
            return null;
        }

        private void GetDefaultActions(ApprovalTemplate approvalTemplate)
        {
            // Default actions come only from templates that use the draft-approved step, and each
            // action template fills one new action.
            if (approvalTemplate.UseDraftApproved)
            {
                foreach (DocumentActionTemplate dat in approvalTemplate.DocumentActionTemplatesCollection)
                {
                    DocumentAction da = DocumentAction.NewDocumentAction();
                    dat.ApplyValuesTo(da);
                    this.DocumentActionsCollection.Add(da);
                }
            }
        }

        private void ApplyActionTargetDates()
        {
            // Goes through the lazy property, so the actions load if needed.
            if (this.DocumentActionsCollection != null)
            {
                foreach(DocumentAction action in this.DocumentActionsCollection)
                {
                    action.ApplyTargetDate();
                }
            }
        }
        
        private void GetApprovers(ApprovalTemplate approvalTemplate)
        {
            // Adds a cycle built from the template.
            mApprovalCyclesCollection.AddNewApprovalCycle( approvalTemplate );
        }

        private void GetCommandUpdateLogic()
        {
            // Pre-fills cached values in one round trip instead of loading child collections.
            // Successive result sets give the last-cycle status, submission date and approver
            // count, then the approver-note count, the respond, distribute and acknowledge
            // answers, and the copy-holder and review counts. The change-request and action counts
            // come last. Each cache is marked valid only when its row exists.
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    int personID = IdentityUtils.GetCurrentUserID();
                    AdoHelper helper = AdoHelper.CreateHelper( Provider );
                    using (SafeDataReader data = new SafeDataReader( helper.ExecuteReader( connection, "SelectDocumentUpdateData", DocumentID, base.ID, personID ) ) )
                    {
                        try
                        {
                            if (data.Read())
                            {
                                mLastCycleStatusID = data.GetInt32(0);
                                mSubmissionDate = data.GetSmartDate(1, mSubmissionDate.EmptyIsMin);
                                mApproversCount = data.GetInt32(2);
                                mLastCycleValid = true;
                                mApproversCountIsValid = true;
                            }

                            data.NextResult();

                            if (data.Read())
                            {
                                mApproverNotesCount = data.GetInt32(0);
                                mApproverNotesCountIsValid = true;
                            }

                            data.NextResult();

                            if (data.Read())
                            {
                                // Counts become booleans by testing for a value above zero.
                                mCanRespond = data.GetInt32(0) > 0;
                                mCanRespondIsValid = true;
                            }

                            data.NextResult();

                            if (data.Read())
                            {
                                mCanDistribute = data.GetInt32(0) > 0;
                                mCanDistributeIsValid = true;
                            }

                            data.NextResult();

                            if (data.Read())
                            {
                                mCanAcknowledge = data.GetInt32(0) > 0;
                                mCanAcknowledgeIsValid = true;
                            }

                            data.NextResult();

                            if (data.Read())
                            {
                                mCopyHoldersCount = data.GetInt32(0);
                                mCopyHoldersCountIsValid = true;
                            }

                            data.NextResult();

                            if (data.Read())
                            {
                                mReviewsCount = data.GetInt32(0);
                                mReviewsCountIsValid = true;
                            }

                            data.NextResult();

                            if (data.Read())
                            {
                                mChangeRequestsCount = data.GetInt32(0);
                                mChangeRequestsCountIsValid = true;
                            }

                            if (data.Read())
                            {
                                mActionsCount = data.GetInt32(0);
                                mActionsCountIsValid = true;
                            }
                        }
                        finally
                        {
                            data.Close();
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        private void UpdateCanView(SecurityClient securityClient)
        {
            // Only ever turns mCanView from false to true; once it is true it is not asked again.
            if (!mCanView)
                this.mCanView = securityClient.CanView(IdentityUtils.GetCurrentUserSessionID(), this, SecurableCommandID.ViewDocumentSummary);
        }

        protected override void ApplySecurity()
        {
            // Hacky Security improvements
            SecurityClient securityClient = SecurityClient.GetInstance();
            // Starts from the instance-specific permissions for this revision; later blocks merge
            // child permissions into this array.
            base.ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions( IdentityUtils.GetCurrentUserSessionID(),
                                                                                       this,
                                                                                       SecurableObjectType.FormalDocument,
                                                                                       IdentityUtils.GetCurrentUserID(),
                                                                                       this.ID );
            this.mCanView = securityClient.CanView( IdentityUtils.GetCurrentUserSessionID(),
                                                    this,
                                                    SecurableCommandID.ViewDocumentSummary );

            // Uses ManageChangeRequests as the revision-level permission. It is computed once and
            // does not change within the method.
            bool revisionPermissions = securityClient.CanView(IdentityUtils.GetCurrentUserSessionID(),
                                                              this,
                                                              SecurableCommandID.ManageChangeRequests);
            bool copyHoldersLoaded = false;
            bool approvalCyclesLoaded = false;

            // Each block reloads one child collection by nulling its field and reading the
            // property, merges every child's permissions, then asks again whether the document can
            // be viewed. If revisionPermissions is false, every block runs. If only mCanView was
            // false, the blocks after the one that turned it true are skipped.
            if (!this.mCanView || !revisionPermissions)
            {
                this.mChangeRequestsCollection = null;
                foreach (ChangeRequest changeRequest in ChangeRequestsCollection)
                {
                    base.ExtendedSecurityInfo = securityClient.AddChildPermissions(base.ExtendedSecurityInfo, changeRequest.ExtendedSecurityInfo);
                }
                UpdateCanView(securityClient);
            }

            // If cant view notice and takeup yet - i.e. they laoded staff automatically look at instance and decide
            if( !this.mCanView || !revisionPermissions )
            {
                this.mCopyHoldersCollection = null;
                foreach (CopyHolder holder in CopyHoldersCollection)
                {
                    base.ExtendedSecurityInfo = securityClient.AddChildPermissions( base.ExtendedSecurityInfo, holder.ExtendedSecurityInfo );
                }
				
				this.mNotifiedOnlyCollection = null;
                foreach (NotifiedOnly holder in NotifiedOnlyCollection)
                {
                    base.ExtendedSecurityInfo = securityClient.AddChildPermissions( base.ExtendedSecurityInfo, holder.ExtendedSecurityInfo );
                }
				
                UpdateCanView(securityClient);
                // Recorded so CalculateAcknowledgementSecurity does not reload the copy holders.
                copyHoldersLoaded = true;
            }

            // If cant view distributions yet - i.e. they laoded staff automatically look at instance and decide
            if( !this.mCanView || !revisionPermissions )
            {
                this.mApprovalCyclesCollection = null;
                foreach (ApprovalCycle cycle in ApprovalCyclesCollection)
                {
                    base.ExtendedSecurityInfo = securityClient.AddChildPermissions( base.ExtendedSecurityInfo, cycle.ExtendedSecurityInfo );
                }
                UpdateCanView(securityClient);
                // Recorded so CalculateApprovalSecurity does not reload the approval cycles.
                approvalCyclesLoaded = true;
            }

            // If cant view mine yet - i.e. they loaded their tasks automatically look at instance and decide
            if (!this.mCanView || !revisionPermissions)
            {
                this.mDocumentReviewsCollection = null;
                foreach (DocumentReview review in DocumentReviewsCollection)
                {
                    base.ExtendedSecurityInfo = securityClient.AddChildPermissions( base.ExtendedSecurityInfo, review.ExtendedSecurityInfo );
                }
                UpdateCanView(securityClient);
            }

            if (!this.mCanView || !revisionPermissions)
            {
                this.mDocumentNotesCollection = null;
                foreach (DocumentNote note in DocumentNotesCollection)
                {
                    base.ExtendedSecurityInfo = securityClient.AddChildPermissions(base.ExtendedSecurityInfo, note.ExtendedSecurityInfo);
                }
                UpdateCanView(securityClient);
            }

            if(!this.mCanView || !revisionPermissions)
            {
                this.mDocumentActionsCollection = null;
                foreach(DocumentAction action in DocumentActionsCollection)
                {
                    // Action permissions are merged without ManageSignature.
                    base.ExtendedSecurityInfo = (from p in securityClient.AddChildPermissions(base.ExtendedSecurityInfo, action.ExtendedSecurityInfo)
                                                 where p != SecurableCommandID.ManageSignature
                                                 select p).ToArray();
                }
                UpdateCanView(securityClient);
            }
            bool canAcknowledge = securityClient.CanView(IdentityUtils.GetCurrentUserSessionID(),
                                                         this,
                                                         SecurableCommandID.SendToCopyHolders);
            bool canRespond = securityClient.CanView(IdentityUtils.GetCurrentUserSessionID(),
                                                     this,
                                                     SecurableCommandID.Respond);
            // Acknowledgement security applies only to active revisions the user can view.
            if( this.mCanView && this.StatusID == DocumentStatus.Active )
            {
                CalculateAcknowledgementSecurity( securityClient, copyHoldersLoaded, canAcknowledge );
            }
            // Approval security applies to viewable Draft, DraftApproved and Active revisions.
            if (this.mCanView && (this.StatusID == DocumentStatus.Draft
                                  || this.StatusID == DocumentStatus.DraftApproved
                                  || this.StatusID == DocumentStatus.Active))
            {
                CalculateApprovalSecurity( securityClient, approvalCyclesLoaded, canRespond );
            }
        }

        private void CalculateAcknowledgementSecurity(SecurityClient secClient, bool copyHoldersLoaded, bool canAcknowledge)
        {
			
            // If I will never have access distribute then load the individuals
            if( !canAcknowledge && !copyHoldersLoaded )
            {
                this.mCopyHoldersCollection = null;

                foreach( CopyHolder holder in CopyHoldersCollection )
                {
                    base.ExtendedSecurityInfo = secClient.AddChildPermissions( base.ExtendedSecurityInfo, holder.ExtendedSecurityInfo );
                }
            }
			
			// If I will never have the ability to distribute the document then delete the distribute permission
            if (!canAcknowledge)
            { 
                int index = -1;
                for (int i = 0; i < base.ExtendedSecurityInfo.Length; i++)
                {
                    if (base.ExtendedSecurityInfo[i] == SecurableCommandID.SendToCopyHolders)
                    {
                        index = i;
                        break;
                    }
                }
                if (index > -1)
                {
                    // The replacement keeps the array length: [ViewDocumentSummary,
                    // SendToCopyHolders] becomes [ViewDocumentSummary, AcknowledgeReceipt].
                    base.ExtendedSecurityInfo.SetValue(SecurableCommandID.AcknowledgeReceipt, index);
                }
            }
            // Otherwise add to the list
            else
            {
                AddSecurableCommandToExtendedSecurity(SecurableCommandID.AcknowledgeReceipt);
            }
        }

        private void CalculateApprovalSecurity(SecurityClient secClient, bool approvalCyclesLoaded, bool canRespond)
        {
            // If I will never have the ability to respond to the document and my approval items have not already been
            // loaded then load them now
            if(!canRespond && !approvalCyclesLoaded)
            {
                this.mApprovalCyclesCollection = null;
                // Forces a reload of the approval cycles; with no last cycle, nothing is merged.
                if (this.ApprovalCyclesCollection.GetLastCycle() != null)
                {
                    foreach (ApprovalItem item in this.ApprovalCyclesCollection.GetLastCycle().ApprovalItemsCollection)
                    {
                        base.ExtendedSecurityInfo = secClient.AddChildPermissions(base.ExtendedSecurityInfo, item.ExtendedSecurityInfo);
                    }
                }
            }
			
            if (!canRespond)
            {
                int index = -1;
                for (int i = 0; i < base.ExtendedSecurityInfo.Length; i++)
                {
                    if (base.ExtendedSecurityInfo[i] == SecurableCommandID.Respond)
                    {
                        index = i;
                        break;
                    }
                }
                if (index > -1)
                {
                    base.ExtendedSecurityInfo.SetValue(SecurableCommandID.ViewApprovalItem, index);
                }
            }
            // Otherwise add to the list
            else
            {
                AddSecurableCommandToExtendedSecurity(SecurableCommandID.ViewApprovalItem);
            }
        }

        private void AddSecurableCommandToExtendedSecurity(SecurableCommandID command)
        {
            // Grows the array by one and puts the command last, so a 3-entry array becomes 4
            // entries with the command at index 3. There is no duplicate check.
            SecurableCommandID[] backup = new SecurableCommandID[base.ExtendedSecurityInfo.Length + 1];
            base.ExtendedSecurityInfo.CopyTo(backup, 0);
            backup.SetValue(command, backup.Length - 1);
            base.ExtendedSecurityInfo = backup;
        }

        #endregion

        #region Publishing
        protected override void PublishDeletedEvent( BacchusCachableBase obj )
        {
            // Uses the deleted object's flag to choose the channel but publishes this instance:
            // Document for a delete-all, Revision otherwise.
            Document doc = obj as Document;
            if (doc.mDeleteAllRevisions)
            {
                this.PublishToChannel("Document", "Deleted", this);
                return;
            }
            this.PublishToChannel("Revision", "Deleted", this);
        }

        #endregion

		#region Concurrency

		protected override void CheckConcurrency( OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase parent, OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase serverState )
		{
            // New objects, missing server state and server IDs below zero fall back to the base
            // check.
            if( IsNew || serverState == null || serverState.ID < 0 )
            {
                base.CheckConcurrency( parent, serverState );
                return;
            }
			// Only this object's own dirtiness counts; a clean object is never flagged, even if
			// the versions differ.
			if(IsThisDirty && serverState.Version != this.Version)
			{
				BrokenRules.Assert(this.GetType().Name + "Updated", String.Format("The item {0} has been updated since it was fetched", this.FriendlyName), "ObjectConcurrency", true );
                // After flagging, both version parts take the server's values, so Version then
                // matches that server state.
                VersionString = ((Document)serverState).VersionString;
                mDocVersion = ( (Document)serverState ).mDocVersion;
			}
		}

		#endregion
		
		#region Copy/Test Methods

        protected override void CopyValuesTo( OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase dbObj )
        {
            // Refreshes this object from another Document. It takes the saved fields, attachments,
            // signature count and check-out state, then every cached value together with its valid
            // flag, so no cache needs recomputing.
            Document doc = dbObj as Document;

            mNumber = doc.Number;
            mDocumentTypeID = doc.DocumentTypeID;
            mDocumentTypeDescription = doc.DocumentTypeDescription;
            mUserDefinedField1ID = doc.UserDefinedField1ID;
            mUserDefinedField1Description = doc.UserDefinedField1Description;
            mUserDefinedField2ID = doc.UserDefinedField2ID;
            mUserDefinedField2Description = doc.UserDefinedField2Description;
            mUserDefinedField3ID = doc.UserDefinedField3ID;
            mUserDefinedField3Description = doc.UserDefinedField3Description;
            mUserDefinedField4ID = doc.UserDefinedField4ID;
            mUserDefinedField4Description = doc.UserDefinedField4Description;
            mUserDefinedField5PersonID = doc.UserDefinedField5PersonID;
            mUserDefinedField5PersonName = doc.UserDefinedField5PersonName;
            mDocumentID = doc.DocumentID;
            mOwnerPersonID = doc.OwnerPersonID;
            mOwnerPersonName = doc.OwnerPersonName;
            mAuthorPersonID = doc.AuthorPersonID;
            mAuthorPersonName = doc.AuthorPersonName;
            mRevisionReference = doc.RevisionReference;
            mTitle = doc.Title;
            mStatusID = doc.StatusID;
            mStatusName = doc.StatusName;
            mTargetReviewDate.Text = doc.ReviewDate;
            mActiveDate.Text = doc.ActiveDate;
            mImplementByDate.Text = doc.ImplementByDate;
            mChangeDetails = doc.ChangeDetails;
            mKeywords = doc.Keywords;
            mIsOnlyVisibleToAuthor = doc.IsOnlyVisibleToAuthor;
			
            // The array reference is taken over, not copied.
            mDocVersion = doc.mDocVersion;
            mDocumentAttachment.CopyTo( doc.DocumentAttachment );
            mDocumentChangeAttachment.CopyTo( doc.DocumentChangeAttachment );
            mSignatureCount = doc.SignatureCount;
			
            mCheckOutInfo.UpdateCheckOutInfo( doc.CheckOutInfo );
            this.DocumentRevisionCheckOut.Update( doc.DocumentRevisionCheckOut );
            
            // Cached values and their valid flags are copied in pairs, so each cache stays
            // consistent with its flag.
            mLastCycleValid = doc.mLastCycleValid;
            mLastCycleStatusID = doc.mLastCycleStatusID;
            mCanDistribute = doc.mCanDistribute;
            mCanDistributeIsValid = doc.mCanDistributeIsValid;
            mCanAcknowledge = doc.mCanAcknowledge;
            mCanAcknowledgeIsValid = doc.mCanAcknowledgeIsValid;
            mCanRespond = doc.mCanRespond;
            mCanRespondIsValid = doc.mCanRespondIsValid;
            mApproversCount = doc.mApproversCount;
            mApproversCountIsValid = doc.mApproversCountIsValid;
            mApproverNotesCount = doc.mApproverNotesCount;
            mApproverNotesCountIsValid = doc.mApproverNotesCountIsValid;
            mActionsCountIsValid = doc.mActionsCountIsValid;
            mActionsCount = doc.mActionsCount;
            mChangeRequestsCountIsValid = doc.mChangeRequestsCountIsValid;
            mChangeRequestsCount = doc.mChangeRequestsCount;
            mReviewsCount = doc.mReviewsCount;
            mReviewsCountIsValid = doc.mReviewsCountIsValid;
            mCopyHoldersCount = doc.mCopyHoldersCount;
            mCopyHoldersCountIsValid = doc.mCopyHoldersCountIsValid;

            this.mDocumentTypeReviewPeriodDuration = doc.mDocumentTypeReviewPeriodDuration;
            this.mObsoleteDate = doc.mObsoleteDate;
            this.mInactiveDate = doc.mInactiveDate;
            this.mDateCreated = doc.mDateCreated;
        }

        protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
        {
            // Forces a copy when the check-out state, signature count, review period or any cache
            // valid flag differs. A null or non-Document argument gives false.
            Document doc = (dbObj as Document);
            return doc != null && (
                   doc.IsCheckedOut != this.IsCheckedOut ||
                   this.SignatureCount != doc.SignatureCount ||
                   doc.mLastCycleValid != this.mLastCycleValid ||
                   this.mCanDistributeIsValid != doc.mCanDistributeIsValid ||
                   doc.mCanAcknowledgeIsValid != this.mCanAcknowledgeIsValid ||
                   doc.mCanRespondIsValid != this.mCanRespondIsValid ||
                   doc.mApproversCountIsValid != this.mApproversCountIsValid ||
                   doc.mApproverNotesCountIsValid != this.mApproverNotesCountIsValid ||
                   doc.mActionsCountIsValid != this.mActionsCountIsValid ||
                   doc.mChangeRequestsCountIsValid != this.mChangeRequestsCountIsValid ||
                   doc.mReviewsCountIsValid != this.mReviewsCountIsValid ||
                   doc.mCopyHoldersCountIsValid != this.mCopyHoldersCountIsValid ||
                   doc.mDocumentTypeReviewPeriodDuration != this.mDocumentTypeReviewPeriodDuration
                   );
        }

        protected override void ResetCalculatedValues()
        {
            // Only acts when approval cycles are loaded. Then it clears eight cache flags and
            // leaves the actions, change-request, tag and notified-only counts untouched.
            if ( mApprovalCyclesCollection != null)
            {
                mLastCycleValid = false;
                mCanRespondIsValid = false;
                mApproversCountIsValid = false;
                mCanDistributeIsValid = false;
                mCanAcknowledgeIsValid = false;
                mApproverNotesCountIsValid = false;
                mReviewsCountIsValid = false;
                mCopyHoldersCountIsValid = false;
            }
        }

        protected override void CheckDelayedRules()
        {
            // These rules need database queries, so they run in the delayed pass.
            BrokenRules.Assert("DocumentNumberNotUnique", "The Document Number specified is not unique in the system", "Number", IsDocumentNumberDuplicate());
            BrokenRules.Assert("RevisionReferenceNotUnique", "The Revision Reference specified is not unique within the document", "RevisionReference", IsRevisionReferenceDuplicateDB());
            // Because of &&, each one-per-status query runs only when this revision has that
            // status.
            BrokenRules.Assert("OneDraftOfDocumentAllowed", "You can only have one draft revision of a document at a time", "Revision", StatusID == DocumentStatus.Draft && DocumentHasAnotherDraftRevision());
            BrokenRules.Assert("OneDraftApprovedOfDocumentAllowed", "You can only have one draft approved revision of a document at a time", "Revision", StatusID == DocumentStatus.DraftApproved && DocumentHasAnotherDraftApprovedRevision());
            BrokenRules.Assert("OneActiveRevisionofDocumentAllowed", "You can only have one active revision of a document in the system at one time", "Revision", StatusID == DocumentStatus.Active && DocumentHasAnotherActiveRevision());
            base.CheckDelayedRules();
        }

        protected override void CheckSimpleRules()
        {
            // A blank or whitespace-only number counts as missing.
            BrokenRules.Assert("DocumentNumberNotSpecified", "You must specify a Number for the Document", "Number", mNumber.Trim().Length == 0);
            BrokenRules.Assert("DocumentNumberLengthExceeded", String.Format("The length of the number specified exceeds the maximum length of {0}", NumberLength), "Number", mNumber.Trim().Length > NumberLength);
            BrokenRules.Assert("RevisionReferenceNotSpecified", "You must specify a Revision Reference for the Document", "RevisionReference", mRevisionReference.Trim().Length == 0);
            BrokenRules.Assert("RevisionReferenceLengthExceeded", String.Format("The length of the revision reference specified exceeds the maximum length of {0}", RevisionReferenceLength), "RevisionReference", mRevisionReference.Trim().Length > RevisionReferenceLength);
            BrokenRules.Assert("TitleLengthExceeded", String.Format("The length of the title specified exceeds the maximum length of {0}", TitleLength), "Title", mTitle.Trim().Length > TitleLength);
            BrokenRules.Assert("DocumentTypeNotSpecified", "You must specify a type for the Document", "DocumentTypeID", mDocumentTypeID == -1);
            // In-memory duplicate check against the loaded revision summaries.
            BrokenRules.Assert( "RevisionReferenceDuplicate", "The revision reference specified is not unique within the document", "RevisionReference", IsRevisionReferenceDuplicate() );
            base.CheckSimpleRules();
        }
        
        private bool IsReviewDateOverdue
        {
            // A review date that carries a time is overdue once the current time passes it. A
            // date-only value is overdue from the next day on, since today must be on or after the
            // review date plus one day. An empty date is never overdue.
            get
            {
                if (mTargetReviewDate.IsEmpty)
                    return false;
                DateTime compareTime = mTargetReviewDate.Date;
                if (compareTime.TimeOfDay.Ticks > 0)
                {
                    compareTime = DateTime.Now;
                    return compareTime.CompareTo(mTargetReviewDate.Date) > 0;
                }
                else
                {
                    compareTime = DateTime.Today;
                    // For a review on day D at midnight, CompareTo on D gives -1 (not overdue) and
                    // on D+1 gives 0 (overdue).
                    return compareTime.CompareTo( mTargetReviewDate.Date.AddDays( 1 ) ) > -1;
                }
            }
        }

        protected override void CheckMyWarnings()
        {
            // Warnings apply to statuses whose numeric value is below Inactive, plus
            // DraftApproved. All other statuses skip every warning, including the tag warning.
            if ((int)StatusID < (int)DocumentStatus.Inactive || StatusID == DocumentStatus.DraftApproved)
            {
                this.ApprovalCyclesCollection.CheckWarnings(base.Warnings);

                // Active revisions also warn about an overdue review, copy holders, notified-only
                // entries and change requests.
                if (StatusID == DocumentStatus.Active )
                {
                    Warnings.Assert("DocumentReviewDateOverdue", "Review Overdue", "Reviews", IsReviewDateOverdue);
                    this.CopyHoldersCollection.CheckWarnings(base.Warnings);
					this.NotifiedOnlyCollection.CheckWarnings(base.Warnings);

                    this.ChangeRequestsCollection.CheckWarnings(base.Warnings);
                }

                if (StatusID == DocumentStatus.DraftApproved)
                {
                    this.DocumentActionsCollection.CheckWarnings(base.Warnings);
                }

                // Draft check-out warnings differ by who holds the check-out: the current user
                // sees the location, and others see the holder's name.
                if (StatusID == DocumentStatus.Draft)
                {
                    string message = string.Format("This Document has been Checked Out on {0} to {1}",
                                                   CheckOutInfo.CheckOutDate,
                                                   CheckOutInfo.CheckOutLocationWithoutGUID);

                    Warnings.Assert("DocumentCheckedOutByMe", message, "Document", this.IsCheckedOut && IsCheckedOutByMe);

                    message = string.Format("This Document has been Checked Out on {0} by {1}",
                                            CheckOutInfo.CheckOutDate,
                                            CheckOutInfo.CheckOutPersonName);

                    Warnings.Assert("DocumentCheckedOutByUser", message, "Document", this.IsCheckedOut && !IsCheckedOutByMe);
                }

                this.CheckTaggedStatus();
            }
        }
		
		protected override void AssignClientDefaults()
        {
            // Blank labels become "1", matching the first label GetNewRevisionReference produces.
            if( mRevisionReference.Trim().Length == 0 )
            {
                mRevisionReference = "1";
            }

            base.AssignClientDefaults();
        }
		
		protected override void AssignServerDefaults()
        {
            // -1 means unset, so the current user is recorded as creator.
            if(mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }

            // Active revisions without a review date get one derived from the active date.
            if (StatusID == DocumentStatus.Active
                && mTargetReviewDate.IsEmpty
                && !mActiveDate.IsEmpty )
            {
                SetReviewDate();
            }
			
			if(this.mDateCreated.IsEmpty)
			{
			    mDateCreated.Date = DateTime.Now;
			}
			
			
			// New drafts get default actions from their type's template.
			if ( IsNew && StatusID == DocumentStatus.Draft)
            {
			   ApprovalTemplate approvalTemplate = GetApprovalTemplate(DocumentTypeID);
                if (approvalTemplate != null)
                {
                    GetDefaultActions(approvalTemplate);
                }
            }
			
			base.AssignServerDefaults();
        }
		
		protected override IDataParameter[] GetParametersCollection( BusinessBaseUpdateType updateType )
        {
            // Modify uses the base parameter set; the list below serves Insert and Delete.
            if(updateType == BusinessBaseUpdateType.Modify)
                return base.GetParametersCollection(updateType);

            ArrayList collection = new ArrayList();
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                // Delete adds the revision ID first.
                collection.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
            }
            collection.Add(ConnectionFactory.GetParameter("@DocumentID", mDocumentID, -1, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@DocumentTypeID", mDocumentTypeID, -1, "Sql"));
            // Number, title, keywords and attachment texts are trimmed; the revision label is sent
            // as it is.
            collection.Add(ConnectionFactory.GetParameter("@Number", mNumber.Trim(), string.Empty, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@UserDefinedField1ID", mUserDefinedField1ID, -1, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@UserDefinedField2ID", mUserDefinedField2ID, -1, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@UserDefinedField3ID", mUserDefinedField3ID, -1, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@UserDefinedField4ID", mUserDefinedField4ID, -1, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@UserDefinedField5PersonID", mUserDefinedField5PersonID, -1, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@RevisionReference", mRevisionReference, string.Empty, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@Title", mTitle.Trim(), string.Empty, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@OwnerPersonID", mOwnerPersonID, -1, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@AuthorPersonID", mAuthorPersonID, -1, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@StatusID", mStatusID, -1, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@ReviewDate", mTargetReviewDate.DBValue, null, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@ActiveDate", mActiveDate.DBValue, null, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@ImplementByDate", mImplementByDate.DBValue, null, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@ObsoleteDate", mObsoleteDate.DBValue, null, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@InactiveDate", mInactiveDate.DBValue, null, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@ChangeDetails", mChangeDetails != null ? mChangeDetails.Trim() : null, string.Empty, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@Keywords", mKeywords.Trim(), string.Empty, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@AttachmentName", mDocumentAttachment.Name.Trim(), string.Empty, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@AttachmentStorageType", (int)mDocumentAttachment.StorageType, -1, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@AttachmentStorageOptionsDefinition", (int)mDocumentAttachment.StorageOptionsDefinition, -1, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@AttachmentTargetLocation", mDocumentAttachment.TargetLocation.Trim(), string.Empty, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@AttachmentUseUniqueFolder", mDocumentAttachment.UseUniqueFolder, null, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@AttachmentTargetFolderName", mDocumentAttachment.TargetFolderName.Trim(), string.Empty, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@AttachmentRemoveFiles", mDocumentAttachment.RemoveFiles, null, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@ChangeAttachmentName", mDocumentChangeAttachment.Name.Trim(), string.Empty, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@ChangeAttachmentStorageType", (int)mDocumentChangeAttachment.StorageType, -1, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@ChangeAttachmentTargetLocation", mDocumentChangeAttachment.TargetLocation.Trim(), string.Empty, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@ChangeAttachmentTargetFolderName", mDocumentChangeAttachment.TargetFolderName.Trim(), string.Empty, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@ChangeAttachmentRemoveFiles", mDocumentChangeAttachment.RemoveFiles, null, "Sql"));
            if( updateType == BusinessBaseUpdateType.Insert )
            {
                // The creator goes only with inserts.
                collection.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
            }
            collection.Add(ConnectionFactory.GetParameter("@DateCreated", mDateCreated.DBValue, null, "Sql"));


            // ArrayList.ToArray with a type argument yields the IDataParameter[] this method
            // returns.
            return (IDataParameter[])collection.ToArray(typeof(IDataParameter));
        }

        protected override BacchusBusinessBaseUnitOfWork CreateUnitOfWork(BacchusBusinessBase serverObject)
        {
            // When the object was created from a previous revision, that revision is the
            // unit-of-work reference instead of the server object.
            if (PreviousRevision != null)
            {
                return base.CreateUnitOfWork(PreviousRevision);
            }

            return base.CreateUnitOfWork(serverObject);
        }

        #endregion

        #region Tags

        private void CheckTaggedStatus()
        {
            // The whole message is the warning key. The same tag list is never asserted twice, but
            // a changed list adds a second warning.
            if ( HasTags )
            {
                string message = GetTagWarning();
                if (!Warnings.WarningActive(message))
                {
                    Warnings.Assert(message, message, "DocumentTagsCollection", true);
                }
            }
        }

        private string GetTagWarning()
        {
            // Each tag adds a new line reading " - source - reference - text". Reading
            // DocumentTagsCollection loads the tags if needed.
            StringBuilder message = new StringBuilder( Strings.SDocumentTaggedWarning );
            foreach (DocumentTag tag in DocumentTagsCollection)
            {
                message.AppendFormat("{0} - {1} - {2} - {3}", Environment.NewLine, tag.TagSource, tag.TagReference, tag.TagText);
            }
            return message.ToString();
        }

        #endregion
		
		#region Notify Attachment
        /// <summary>
        /// The field targets keep subscribers out of serialization and undo state.
        /// </summary>
        [field: NonSerialized]
        [field: NotUndoable]
        public event EventHandler AttachmentNameChanged;
        [field: NonSerialized]
        [field: NotUndoable]
        public event EventHandler ChangeAttachmentNameChanged;
        protected void OnAttachmentNameChanged()
        {
            // Announces the name change through MarkDirtyNotify, then raises the event if anyone
            // is listening.
            MarkDirtyNotify("AttachmentName", AttachmentName);
            if(AttachmentNameChanged != null)
            {
                AttachmentNameChanged(this, EventArgs.Empty);
            }
        }
        protected void OnChangeAttachmentNameChanged()
        {
            // Same sequence for the change attachment's name.
            MarkDirtyNotify("ChangeAttachmentName", ChangeAttachmentName);
            if (ChangeAttachmentNameChanged != null)
            {
                ChangeAttachmentNameChanged(this, EventArgs.Empty);
            }
        }

        #endregion
		
		#region Indexing

        /// <summary>
        /// Gets a comma separated string of department IDs that this document relates to.
        /// </summary>
        public string DocumentRelatedDepartmentID
        {
            get
            {
                ArrayList docDeptAL = new ArrayList();
                // Nulling the field forces a reload on every read. The result joins each item's ID
                // with commas, for example "3,7", or is an empty string when there are none.
                mDocumentRelatedDepartmentsCollection = null; //No caching
                foreach (DocumentRelatedDepartment docDept in DocumentRelatedDepartmentsCollection)
                {
                    docDeptAL.Add(docDept.ID.ToString());
                }
                string[] docDeptArray = (string[])docDeptAL.ToArray(typeof(string));
                return String.Join(",", docDeptArray);
            }
        }

        #endregion

        #region Signatures
        /// <summary>
        /// Read only by the named-column branch of Fetch and copied by CopyValuesTo; AlwaysCopyTo
        /// compares it.
        /// </summary>
        private int mSignatureCount;

        public int SignatureCount
        {
            get { return mSignatureCount; }
        }

        public SignaturesList Signatures
        {
            // Queries the signatures for this revision on every access.
            get { return SignaturesList.GetSignaturesList(SignatureRecordType.Document, base.ID); }
        }

        protected override IModuleSignatureBuilder GetSignatureBuilder()
        {
            return new DocumentSignatureBuilder();
        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.FormalDocument; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.Traceability; }
        }
        
		#endregion

        #region Auditing

        protected override void OnBeginTransaction(UpdateEventArgs args)
        {
            base.OnBeginTransaction(args);
            // A second audit logger is opened only when an affected document exists, and its
            // transaction starts only when auditing is installed.
            if (AffectedDocument != null)
            {
                mAffectedDocumentLogger = new BusinessObjectAuditLogger(ConnectionID);
                if (mAffectedDocumentLogger.Installed)
                    mAffectedDocumentLogger.BeginTransaction();
            }
        }

        protected override void PopulateAuditLogEntry(UpdateEventArgs args, AuditLogEntry logEntry)
        {
            base.PopulateAuditLogEntry(args, logEntry);
            if (DoCheckIn)
            {
                // Adds the check-in subtype to this entry when a check-in was requested.
                logEntry.ActionSubTypes |= (int)DocumentActionSubTypes.DocumentCheckIn;
            }
            if (DocumentDeleted)
            {
                // Replaces the details text when all revisions are deleted.
                logEntry.Details = "All revisions deleted";
            }
            // The affected document gets its own entry, comparing its captured server state with
            // its current values.
            if (mAffectedDocumentLogger != null && mAffectedDocumentLogger.Installed)
                mAffectedDocumentLogger.PopulateLogEntry(SessionID, AffectedDocument.ID, ModuleKey.Traceability, AffectedDocument.FriendlyName, SecurableObjectType.FormalDocument, mAffectedDocumentServerState, AffectedDocument, CreateXmlChangeSetGenerator());
        }

        protected override void OnCommitTransaction(UpdateEventArgs args)
        {
            base.OnCommitTransaction(args);
            // Commit and rollback of the second logger follow the main transaction's outcome.
            if (mAffectedDocumentLogger != null && mAffectedDocumentLogger.Installed)
                mAffectedDocumentLogger.CommitTransaction();
        }

        protected override void OnRollbackTransaction(UpdateEventArgs args)
        {
            base.OnRollbackTransaction(args);
            if (mAffectedDocumentLogger != null && mAffectedDocumentLogger.Installed)
                mAffectedDocumentLogger.RollbackTransaction();
        }

        #endregion
    }
}
