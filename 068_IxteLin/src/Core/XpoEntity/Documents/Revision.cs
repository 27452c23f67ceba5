/*
 * Maps one revision of a document as an XPO object: stored fields, person and document references,
 * and many read-only values defined as PersistentAlias expressions that EvaluateAlias computes on
 * the object and that XPO can also use in queries. Collections link the revision to its security
 * rows, copy holders, approval cycles, change requests, check-outs, attachment items and actions.
 * Each collection pairs with the matching Association on the other class. A group of count
 * properties runs aggregate queries through the Session on first read and caches the result in a
 * field whose sentinel, int.MinValue or null, means not yet computed. Version combines the
 * revision's and the document's eight-byte version columns into one number.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using IxteLin.Core.XpoEntity;

namespace IxteLin.Core.XpoEntity.Documents
{
    public class Revision : DocumentBaseObject
    {
        private Person _fCreatedByPerson;
        private DateTime? _fInactiveDateTime;
        private Document _fDocument;
        private Person _fOwnerPerson;
        private Person _fAuthorPerson;
        private string _fRevisionReference;
        private string _fTitle;
        private int _fStatusID;
        private DateTime? _fReviewDateTime;
        private DateTime? _fActiveDateTime;
        private string _fChangeDetails;
        private string _fAttachmentName;
        private int _fAttachmentStorageType;
        private string _fChangeAttachmentName;
        private DateTime? _fImplementByDateTime;
        private string _fKeywords;
        private DateTime? _fCreatedDateTime;
        private DateTime? _fObsoleteDate;
        /// <summary>
        /// Null means the attachment check has not run yet.
        /// </summary>
        private bool? mHasAttachedFiles;
        /// <summary>
        /// int.MinValue marks each count below as not yet computed. The matching property replaces
        /// it on its first read outside loading and saving, and never recomputes it afterwards.
        /// </summary>
        private int mCopyHolderCount = int.MinValue;
        private int mChangeRequestCount = int.MinValue;
        private int mApproversCount = int.MinValue;
        private int mApproverNotesCount = int.MinValue;

        public Revision(Session session) : base(session)
        {
        }

        /// <summary>
        /// ExplicitLoading asks XPO to fetch the referenced Document together with the revision, to
        /// the given depth, instead of with a later query.
        /// </summary>
        [Association("RevisionReferencesDocument"), Persistent("DocumentID"), ExplicitLoading(2)]
        public Document Document
        {
            get
            {
                return  _fDocument;
            }
            set
            {
                SetPropertyValue("Document", ref _fDocument, value);
            }
        }
        [Association("RevisionReferencesPerson2"), Persistent("OwnerPersonID"), ExplicitLoading()]
        public Person OwnerPerson
        {
            get
            {
                return  _fOwnerPerson;
            }
            set
            {
                SetPropertyValue("OwnerPerson", ref _fOwnerPerson, value);
            }
        }

        /// <summary>
        /// Yields -1 when no owner is set, so the int cast in the getter never receives null.
        /// </summary>
        [PersistentAlias("Iif(OwnerPerson is null, -1, OwnerPerson.ID)")]
        public int OwnerPersonID
        {
            get { return (int)(EvaluateAlias("OwnerPersonID")); }
        }

        [PersistentAlias("Iif(OwnerPerson is null, null, OwnerPerson.FullName)")]
        public String OwnerPersonName
        {
            get { return (String)(EvaluateAlias("OwnerPersonName")); }
        }

        [Association("RevisionReferencesPerson"), Persistent("AuthorPersonID"), ExplicitLoading()]
        public Person AuthorPerson
        {
            get
            {
                return  _fAuthorPerson;
            }
            set
            {
                SetPropertyValue("AuthorPerson", ref _fAuthorPerson, value);
            }
        }

        /// <summary>
        /// Uses the same -1 convention as OwnerPersonID when no author is set.
        /// </summary>
        [PersistentAlias("Iif(AuthorPerson is null, -1, AuthorPerson.ID)")]
        public int AuthorPersonID
        {
            get { return (int)(EvaluateAlias("AuthorPersonID")); }
        }

        [PersistentAlias("Iif(AuthorPerson is null, null, AuthorPerson.FullName)")]
        public String AuthorPersonName
        {
            get { return (String)(EvaluateAlias("AuthorPersonName")); }
        }

        [Size(200)]
        public String RevisionReference
        {
            get
            {
                return  _fRevisionReference;
            }
            set
            {
                SetPropertyValue("RevisionReference", ref _fRevisionReference, value);
            }
        }
        [Size(200)]
        public String Title
        {
            get
            {
                return  _fTitle;
            }
            set
            {
                SetPropertyValue("Title", ref _fTitle, value);
            }
        }

        /// <summary>
        /// Maps StatusID 1, 2 and 3 to Draft, Active and Inactive. Any other value falls through to
        /// Obsolete, including 0 on a new object, so StatusID 4 or 9 both show Obsolete.
        /// </summary>
        [PersistentAlias("Iif(StatusID = 1, 'Draft', Iif(StatusID = 2, 'Active', Iif(StatusID = 3, 'Inactive', 'Obsolete')))")]
        public string StatusName
        {
            get { return (String)(EvaluateAlias("StatusName")); }
        }

        /// <summary>
        /// Drives StatusName and the draft checks in SubmissionDateTime and GetChangeRequestFilter,
        /// where 1 is treated as Draft.
        /// </summary>
        public int StatusID
        {
            get
            {
                return  _fStatusID;
            }
            set
            {
                SetPropertyValue("StatusID", ref _fStatusID, value);
            }
        }
        [Persistent("DateCreated")]
        public DateTime? CreatedDateTime
        {
            get
            {
                return  _fCreatedDateTime;
            }
            set
            {
                SetPropertyValue("CreatedDateTime", ref _fCreatedDateTime, value);
            }
        }
        [Persistent("ReviewDate")]
        public DateTime? ReviewDateTime
        {
            get
            {
                return  _fReviewDateTime;
            }
            set
            {
                SetPropertyValue("ReviewDateTime", ref _fReviewDateTime, value);
            }
        }
        [Persistent("ActiveDate")]
        public DateTime? ActiveDateTime
        {
            get
            {
                return  _fActiveDateTime;
            }
            set
            {
                SetPropertyValue("ActiveDateTime", ref _fActiveDateTime, value);
            }
        }
        [Size(SizeAttribute.Unlimited)]
        public String ChangeDetails
        {
            get
            {
                return  _fChangeDetails;
            }
            set
            {
                SetPropertyValue("ChangeDetails", ref _fChangeDetails, value);
            }
        }
        [Size(200)]
        public String AttachmentName
        {
            get
            {
                return  _fAttachmentName;
            }
            set
            {
                SetPropertyValue("AttachmentName", ref _fAttachmentName, value);
            }
        }
        public int AttachmentStorageType
        {
            get
            {
                return  _fAttachmentStorageType;
            }
            set
            {
                SetPropertyValue("AttachmentStorageType", ref _fAttachmentStorageType, value);
            }
        }

        /// <summary>
        /// True when at least one attachment item points at this revision. Unlike HasAttachedFiles,
        /// it is evaluated on every read rather than cached.
        /// </summary>
        [PersistentAlias("AttachmentItems.Count() > 0")]
        public Boolean HasAttachment
        {
            get { return (Boolean)(EvaluateAlias("HasAttachment")); }
        }

        [Size(200)]
        public String ChangeAttachmentName
        {
            get
            {
                return  _fChangeAttachmentName;
            }
            set
            {
                SetPropertyValue("ChangeAttachmentName", ref _fChangeAttachmentName, value);
            }
        }

        [Persistent("ImplementByDate")]
        public DateTime? ImplementByDateTime
        {
            get
            {
                return  _fImplementByDateTime;
            }
            set
            {
                SetPropertyValue("ImplementByDateTime", ref _fImplementByDateTime, value);
            }
        }

        /// <summary>
        /// A read-only alias of ObsoleteDate, so queries and bindings can use either name for the
        /// same column.
        /// </summary>
        [PersistentAlias("ObsoleteDate")]
        public DateTime? ObsoleteDateTime
        {
            get { return (DateTime?)(EvaluateAlias("ObsoleteDateTime")); }
        }

        public DateTime? ObsoleteDate
        {
            get
            {
                return _fObsoleteDate;
            }
            set
            {
                SetPropertyValue("ObsoleteDate", ref _fObsoleteDate, value);
            }
        }
        [Persistent("InactiveDate")]
        public DateTime? InactiveDateTime
        {
            get
            {
                return  _fInactiveDateTime;
            }
            set
            {
                SetPropertyValue("InactiveDateTime", ref _fInactiveDateTime, value);
            }
        }
        [Association("RevisionReferencesPerson1"), Persistent("CreatedByPersonID"), ExplicitLoading()]
        public Person CreatedByPerson
        {
            get
            {
                return  _fCreatedByPerson;
            }
            set
            {
                SetPropertyValue("CreatedByPerson", ref _fCreatedByPerson, value);
            }
        }

        /// <summary>
        /// Uses IsNull rather than 'is null' but gives the same -1 when no creator is set.
        /// </summary>
        [PersistentAlias("Iif(IsNull(CreatedByPerson), -1, CreatedByPerson.ID)")]
        public int CreatedByPersonID
        {
            get { return (int)(EvaluateAlias("CreatedByPersonID")); }
        }

        [PersistentAlias("Iif(IsNull(CreatedByPerson), null, CreatedByPerson.FullName)")]
        public String CreatedByPersonName
        {
            get { return (String)(EvaluateAlias("CreatedByPersonName")); }
        }

        #region Friendly Name

        [PersistentAlias("Document.Number")]
        public string Number
        {
            get { return (string)(EvaluateAlias("Number")); }
        }

        [PersistentAlias("Document.DocumentTypeDescription")]
        public string DocumentTypeDescription
        {
            get { return (string)EvaluateAlias("DocumentTypeDescription"); }
        }

        #endregion

        #region Search Criteria
        /// <summary>
        /// Unlimited size maps to a large text column rather than a sized string.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public String Keywords
        {
            get
            {
                return _fKeywords;
            }
            set
            {
                SetPropertyValue("Keywords", ref _fKeywords, value);
            }
        }

        /// <summary>
        /// True when the user returned by the GetCurrentUserID criteria function holds a copy with
        /// CanAcknowledge set.
        /// </summary>
        [PersistentAlias("CopyHolders[Person.ID=GetCurrentUserID() AND CanAcknowledge=true].Count() > 0")]
        public Boolean CanAcknowledgeReceipt
        {
            get { return (Boolean)(EvaluateAlias("CanAcknowledgeReceipt")); }
        }

        /// <summary>
        /// True while any copy holder has not yet been notified.
        /// </summary>
        [PersistentAlias("CopyHolders[IsNotified=false].Count() > 0")]
        public Boolean CanDistribute
        {
            get { return (Boolean)(EvaluateAlias("CanDistribute")); }
        }

        /// <summary>
        /// False when the revision has no approval cycle; otherwise it returns the last cycle's own
        /// CanRespond.
        /// </summary>
        [PersistentAlias("Iif(IsNull(LastApprovalCycle), false, LastApprovalCycle.CanRespond)")]
        public Boolean CanRespond
        {
            get { return (Boolean)(EvaluateAlias("CanRespond")); }
        }

        private bool fIsOnlyVisibleToAuthor;
        public bool IsOnlyVisibleToAuthor
        {
            get
            {
                return fIsOnlyVisibleToAuthor;
            }
            set
            {
                SetPropertyValue("IsOnlyVisibleToAuthor", ref fIsOnlyVisibleToAuthor, value);
            }
        }

        /// <summary>
        /// Returns -1 when no approval cycle exists, otherwise the status ID of the cycle with the
        /// highest ID.
        /// </summary>
        [PersistentAlias("Iif(IsNull(LastApprovalCycle), -1, LastApprovalCycle.Status.ID)")]
        public int LastApprovalCycleStatusID
        {
            get { return (int)(EvaluateAlias("LastApprovalCycleStatusID")); }
        }

        /// <summary>
        /// Each of these five values passes through the matching property of the parent Document.
        /// </summary>
        [PersistentAlias("Document.UserDefinedField1Description")]
        public string UserDefinedField1Description
        {
            get { return (string)(EvaluateAlias("UserDefinedField1Description")); }
        }

        [PersistentAlias("Document.UserDefinedField2Description")]
        public string UserDefinedField2Description
        {
            get { return (string)(EvaluateAlias("UserDefinedField2Description")); }
        }

        [PersistentAlias("Document.UserDefinedField3Description")]
        public string UserDefinedField3Description
        {
            get { return (string)(EvaluateAlias("UserDefinedField3Description")); }
        }

        [PersistentAlias("Document.UserDefinedField4Description")]
        public string UserDefinedField4Description
        {
            get { return (string)(EvaluateAlias("UserDefinedField4Description")); }
        }

        [PersistentAlias("Document.UserDefinedField5PersonName")]
        public string UserDefinedField5PersonName
        {
            get { return (string)(EvaluateAlias("UserDefinedField5PersonName")); }
        }

        /// <summary>
        /// Null when the revision has no Document; otherwise the document's own value is passed
        /// through.
        /// </summary>
        [PersistentAlias("Iif(Not IsNull(Document), Document.HasDraftText, null)")]
        public string HasDraftText
        {
            get { return (string)(EvaluateAlias("HasDraftText")); }
        }

        [PersistentAlias("Iif(Not IsNull(Document), Document.HasDraftApprovedText, null)")]
        public string HasDraftApprovedText
        {
            get { return (string)(EvaluateAlias("HasDraftApprovedText")); }
        }

        #endregion

        #region Helper Properties

        /// <summary>
        /// Takes the latest StartDate among submitted approval cycles. ^ refers to this revision,
        /// so the filter matches no cycle unless the revision's StatusID is 1.
        /// </summary>
        [PersistentAlias("ApprovalCycles[Submitted And ^.StatusID = 1].Max(StartDate)")]
        public DateTime? SubmissionDateTime
        {
            get { return (DateTime?)(EvaluateAlias("SubmissionDateTime")); }
        }

        /// <summary>
        /// Picks the approval cycle whose ID equals the highest cycle ID on this revision. ^ makes
        /// the inner Max run over the revision's collection rather than the cycle's.
        /// </summary>
        [PersistentAlias("ApprovalCycles[ID = ^.ApprovalCycles.Max(ID)].Single()")]
        public ApprovalCycle LastApprovalCycle
        {
            get { return (ApprovalCycle)(EvaluateAlias("LastApprovalCycle")); }
        }

        /// <summary>
        /// Built in code and not persisted, so unlike the aliases it cannot be used inside a
        /// database query.
        /// </summary>
        [NonPersistent]
        public string FriendlyName
        {
            // For Number QP-01 and RevisionReference C this yields "QP-01 (C)"; string.Format
            // writes a null part as an empty string.
            get { return string.Format("{0} ({1})", Number, RevisionReference); }
        }

        #endregion

        #region  Version and Attachments

        /// <summary>
        /// Eight bytes long so that BitConverter.ToInt64 in Version can read a value from a new
        /// object before anything is loaded or set.
        /// </summary>
        private byte[] _fRevisionVersion = new byte[8] { 0, 0, 0, 0, 0, 0, 0, 0 };

        [Persistent("Version")]
        public byte[] RevisionVersion
        {
            get
            {
                return  _fRevisionVersion;
            }
            set
            {
                SetPropertyValue("RevisionVersion", ref _fRevisionVersion, value);
            }
        }

        [NonPersistent]
        public long Version
        {
            // Reads eight bytes from each array as an Int64 in the machine's byte order and adds
            // them, so 3 from the revision and 4 from the document give 7. Document must be set
            // and both arrays must hold at least eight bytes, otherwise the getter throws.
            get { return BitConverter.ToInt64(RevisionVersion, 0) + BitConverter.ToInt64(Document.DocumentVersion, 0); }
        }

        /// <summary>
        /// True while any check-out record points at this revision.
        /// </summary>
        [PersistentAlias("CheckOuts.Count() > 0")]
        public Boolean IsCheckedOut
        {
            get { return (Boolean)(EvaluateAlias("IsCheckedOut")); }
        }

        #endregion

        #region Collections
        /// <summary>
        /// Pairs with RevisionSecurityKey.Revision, whose Association carries the same name, so the
        /// security rows are keyed by person and by this revision.
        /// </summary>
        [Association("Revision-Security", typeof(RevisionSecurity))]
        public XPCollection<RevisionSecurity> RevisionSecurities
        {
            get { return GetCollection<RevisionSecurity>("RevisionSecurities"); }
        }

        [Association("Revision-SecurityInvalidation", typeof(DocumentSecurityInvalidation)), ExplicitLoading()]
        public XPCollection<DocumentSecurityInvalidation> SecurityInvalidations
        {
            get { return GetCollection<DocumentSecurityInvalidation>("SecurityInvalidations"); }
        }

        /// <summary>
        /// CanAcknowledgeReceipt and CanDistribute filter this collection, whereas CopyHoldersCount
        /// queries the table directly by Revision.ID.
        /// </summary>
        [Association("CopyHolderReferencesRevision", typeof(CopyHolder))]
        public XPCollection<CopyHolder> CopyHolders
        {
            get { return GetCollection<CopyHolder>("CopyHolders"); }
        }

        [Association("NotifiedOnlyReferencesRevision", typeof(NotifiedOnly))]
        public XPCollection<NotifiedOnly> NotifiedOnlys
        {
            get { return GetCollection<NotifiedOnly>("NotifiedOnlys"); }
        }

        /// <summary>
        /// SubmissionDateTime and LastApprovalCycle work over this collection.
        /// </summary>
        [Association("ApprovalCycleReferencesRevision", typeof(ApprovalCycle))]
        public XPCollection<ApprovalCycle> ApprovalCycles
        {
            get { return GetCollection<ApprovalCycle>("ApprovalCycles"); }
        }

        [Association("ChangeRequestReferencesRevision", typeof(ChangeRequest))]
        public XPCollection<ChangeRequest> ChangeRequests
        {
            get { return GetCollection<ChangeRequest>("ChangeRequests"); }
        }

        [Association("DocumentRevisionCheckOutReferencesRevision", typeof(DocumentRevisionCheckOut))]
        public XPCollection<DocumentRevisionCheckOut> CheckOuts
        {
            get { return GetCollection<DocumentRevisionCheckOut>("CheckOuts"); }
        }

        /// <summary>
        /// Pairs with RevisionAttachmentItem.Revision. HasAttachment, DefaultAttachmentItem and the
        /// index lookups below all read this collection.
        /// </summary>
        [Association("RevisionAttachmentItemReferencesRevision", typeof(RevisionAttachmentItem))]
        public XPCollection<RevisionAttachmentItem> AttachmentItems
        {
            get { return GetCollection<RevisionAttachmentItem>("AttachmentItems"); }
        }

        /// <summary>
        /// With exactly one item, that item is the default whatever its IsIndex flag. With zero or
        /// several items it falls back to IndexAttachmentItem, which is null when no item is
        /// flagged.
        /// </summary>
        [PersistentAlias("Iif(AttachmentItems.Count() == 1, AttachmentItems.Single(), IndexAttachmentItem)")]
        public RevisionAttachmentItem DefaultAttachmentItem
        {
            get { return (RevisionAttachmentItem)EvaluateAlias("DefaultAttachmentItem"); }
        }

        /// <summary>
        /// Guards IndexAttachmentItem so that its Single() lookup runs only when at least one index
        /// item exists.
        /// </summary>
        [PersistentAlias("Iif(AttachmentItems[IsIndex=true].Count() > 0, true, false)")]
        public bool HasIndexAttachmentItem
        {
            get { return (bool)EvaluateAlias("HasIndexAttachmentItem"); }
        }

        /// <summary>
        /// Latest ModifiedDateTime among index items; IndexAttachmentItem compares each flagged
        /// item against this value through ^.
        /// </summary>
        [PersistentAlias("AttachmentItems[IsIndex=true].Max(ModifiedDateTime)")]
        protected DateTime MostRecentIndexModified
        {
            get { return (DateTime)EvaluateAlias("MostRecentIndexModified"); }
        }

        /// <summary>
        /// Returns null unless some item is flagged as index. Otherwise it returns the flagged item
        /// whose ModifiedDateTime equals MostRecentIndexModified on this revision.
        /// </summary>
        [PersistentAlias("Iif(HasIndexAttachmentItem, AttachmentItems[IsIndex = true And ModifiedDateTime = ^.MostRecentIndexModified].Single(), null)")]
        public RevisionAttachmentItem IndexAttachmentItem
        {
            get { return (RevisionAttachmentItem)EvaluateAlias("IndexAttachmentItem"); }
        }

        [Association("RevisionDocumentAction", typeof(DocumentAction))]
        public XPCollection<DocumentAction> DocumentActions
        {
            get { return GetCollection<DocumentAction>("DocumentActions"); }
        }

        #endregion

        #region GetChangeRequestFilter

        /// <summary>
        /// Builds the rule for which change requests of the document count for this revision. It
        /// keeps any request with Status.ID 1. It keeps requests with Status.ID 2 that are not yet
        /// implemented, implemented in this revision, or implemented in a revision whose StatusID
        /// is 1. It also keeps requests with Status.ID 3 raised against this revision. For example,
        /// a status-2 request implemented in another revision with StatusID 2 is left out. The
        /// current ID value is embedded when the method runs.
        /// </summary>
        private CriteriaOperator GetChangeRequestFilter()
        {
            GroupOperator crit = new GroupOperator(
                GroupOperatorType.Or,
                new BinaryOperator("Status.ID", 1),
                new GroupOperator(
                    GroupOperatorType.And,
                    new BinaryOperator("Status.ID", 2),
                    new NullOperator("ImplementedInRevision")
                    ),
                new GroupOperator(
                    GroupOperatorType.And,
                    new BinaryOperator("Status.ID", 2),
                    new BinaryOperator("ImplementedInRevision.ID", ID)
                    ),
                new GroupOperator(
                    GroupOperatorType.And,
                    new BinaryOperator("Status.ID", 2),
                    new BinaryOperator("ImplementedInRevision.StatusID", 1)
                    ),
                new GroupOperator(
                    GroupOperatorType.And,
                    new BinaryOperator("Status.ID", 3),
                    new BinaryOperator("RaisedAgainstRevision.ID", ID)
                    )
                );
            return crit;
        }

        #endregion

        #region LastNoteAddedDateTime

        /// <summary>
        /// Latest creation time among the parent Document's notes, so every revision of the same
        /// document reports the same value.
        /// </summary>
        [PersistentAlias("Document.Notes.Max(DateTimeCreated)")]
        public DateTime? LastNoteAddedDateTime
        {
            get { return (DateTime?)EvaluateAlias("LastNoteAddedDateTime"); }
        }

        #endregion

        #region Runtime Properties

        public int CopyHoldersCount
        {
            get
            {
                // While XPO loads or saves the object no query runs and the sentinel int.MinValue
                // is returned. The first later read counts CopyHolder rows whose Revision.ID
                // equals this ID and keeps that number for the object's lifetime, so copy holders
                // added afterwards are not reflected.
                if (!IsLoading && !IsSaving && mCopyHolderCount == int.MinValue)
                {
                    mCopyHolderCount = (int) Session.Evaluate<CopyHolder>(
                        new AggregateOperand(string.Empty, Aggregate.Count), new BinaryOperator("Revision.ID", ID));
                }
                return mCopyHolderCount;
            }
        }

        public int ChangeRequestsCount
        {
            get
            {
                if (!IsLoading && !IsSaving && mChangeRequestCount == int.MinValue)
                {
                    // Counts the document's change requests that also satisfy
                    // GetChangeRequestFilter. Reading Document.ID requires Document to be set.
                    mChangeRequestCount = (int) Session.Evaluate<ChangeRequest>(
                        new AggregateOperand(string.Empty, Aggregate.Count),
                        new GroupOperator(
                            GroupOperatorType.And,
                            new BinaryOperator("Document.ID", Document.ID),
                            GetChangeRequestFilter()));
                }
                return mChangeRequestCount;
            }
        }

        public int ApproversCount
        {
            get
            {
    	        // The else binds to the inner if, so the guard covers both branches. Without an
    	        // approval cycle the count is 0; otherwise it is the item count of
    	        // LastApprovalCycle, which loads that collection.
    	        if(!IsLoading && !IsSaving && mApproversCount == int.MinValue)
        		    if(LastApprovalCycle != null)
        			    mApproversCount = LastApprovalCycle.ApprovalItems.Count;
        		    else
        			    mApproversCount = 0;
                return mApproversCount;
            }
        }

        public int ApproverNotesCount
        {
            get
            {
    	        // Follows the same pattern as ApproversCount but counts the last cycle's notes
    	        // instead.
    	        if(!IsLoading && !IsSaving && mApproverNotesCount == int.MinValue)
        		    if(LastApprovalCycle != null)
        			    mApproverNotesCount = LastApprovalCycle.ApprovalCycleNotes.Count;
        		    else
        			    mApproverNotesCount = 0;
                return mApproverNotesCount;
            }
        }

        public bool? HasAttachedFiles
        {
            get
            {
    	        // Null until computed. Outside loading and saving it becomes true when at least
    	        // one RevisionAttachmentItem row has this Revision.ID, and the value is then kept.
    	        if(!IsLoading && !IsSaving && !mHasAttachedFiles.HasValue)
                    mHasAttachedFiles = (int) Session.Evaluate<RevisionAttachmentItem>(
                        new AggregateOperand(string.Empty, Aggregate.Count), new BinaryOperator("Revision.ID", ID)) > 0;
                return mHasAttachedFiles;
            }
        }

        #endregion
    }
}
