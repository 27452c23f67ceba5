/*
 * Represents one revision of a document as an XPO persistent object, stored through the
 * PersistentAttribute column names and linked to its parent Document, people, approval cycles,
 * copy holders, change requests and attachment items. Most read-only properties are
 * PersistentAlias expressions read through EvaluateAlias, so the same expression can be used in
 * queries and evaluated in memory; many of them reach through the parent Document or the current
 * approval cycle. Counts and permission flags are computed on first read by querying the Session,
 * then cached in fields for the life of the object, with int.MinValue or null meaning "not
 * computed yet". GetChangeRequestFilter supplies the change-request criteria used by both
 * DocumentChangeRequests and ChangeRequestsCount, so the list and its count select the same
 * requests.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    /// <summary>
    /// UI and reports show this class as "Document" even though each instance is a single revision;
    /// the parent is reached through the Document property.
    /// </summary>
    [System.ComponentModel.DisplayName("Document")]
    public class Revision : DocumentBaseObject, IXpoFolderRelatedObject
    {
        /// <summary>
        /// XPO needs this Session constructor; the object belongs to that session, and the counts
        /// and LINQ queries below run through it.
        /// </summary>
        public Revision(Session session) : base(session) { }

        /// <summary>
        /// Evaluates to the parent Document's ID, or -1 when no Document is set, so every revision
        /// of one document shares the value; two revisions of Document 42 both return 42.
        /// </summary>
        [PersistentAlias("Iif(Document is null, -1, Document.ID)")]
        public int UniqueObjectID
        {
            get { return (int)EvaluateAlias("UniqueObjectID"); }
        }

        /// <summary>
        /// Backing fields for the persistent properties below; each setter goes through
        /// SetPropertyValue so XPO records the change and raises property-changed notifications.
        /// </summary>
        private int _fAttachmentStorageType;
        private DateTime? _fCreatedDateTime;
        private bool fIsOnlyVisibleToAuthor;
        private ApprovalCycle mCurrentApprovalCycle;
        private Person _fCreatedByPerson;
        private DateTime? _fInactiveDateTime;
        private Document _fDocument;
        private Person _fOwnerPerson;
        private Person _fAuthorPerson;
        private string _fRevisionReference;
        private string _fTitle;
        private DateTime? _fReviewDateTime;
        private DateTime? _fActiveDate;
        private string _fChangeDetails;
        private string _fAttachmentName;
        private string _fChangeAttachmentName;
        private DateTime? _fImplementByDate;
        private string _fKeywords;
        /// <summary>
        /// Cache for CanAcknowledgeReceipt; null means it has not been computed for this object
        /// yet.
        /// </summary>
        private bool? _CanAcknowledgeReceipt;
        private string _fRevisionReferenceSort;
        private DateTime? _fObsoleteDate;

        /// <summary>
        /// Stored in column DocumentID; the association name pairs this reference with the matching
        /// collection on Document.
        /// </summary>
        [Association("RevisionReferencesDocument")]
        [PersistentAttribute("DocumentID")]
        public Document Document
        {
            get { return _fDocument; }
            set { SetPropertyValue("Document", ref _fDocument, value); }
        }

        /// <summary>
        /// ExplicitLoading asks XPO to fetch the referenced Person along with the revision rather
        /// than loading it on first access.
        /// </summary>
        [PersistentAttribute("OwnerPersonID")]
        [ExplicitLoading()]
        public Person OwnerPerson
        {
            get { return _fOwnerPerson; }
            set { SetPropertyValue("OwnerPerson", ref _fOwnerPerson, value); }
        }
        
        /// <summary>
        /// Null when no owner is set; as an alias it can also be used in criteria and sorting.
        /// </summary>
        [PersistentAlias("Iif(OwnerPerson is null, null, OwnerPerson.FullName)")]
        public string OwnerPersonName
        {
            get { return (string)EvaluateAlias("OwnerPersonName"); }
        }

        [PersistentAttribute("AuthorPersonID")]
        [ExplicitLoading()]
        public Person AuthorPerson
        {
            get { return _fAuthorPerson; }
            set { SetPropertyValue("AuthorPerson", ref _fAuthorPerson, value); }
        }

        [PersistentAlias("Iif(AuthorPerson is null, null, AuthorPerson.FullName)")]
        public string AuthorPersonName
        {
            get { return (string)EvaluateAlias("AuthorPersonName"); }
        }

        [Size(200)]
        public string RevisionReference
        {
            get { return _fRevisionReference; }
            set { SetPropertyValue("RevisionReference", ref _fRevisionReference, value); }
        }

        /// <summary>
        /// Stored in its own column and set independently of RevisionReference; this class does not
        /// derive one from the other.
        /// </summary>
        [Size(600)]
        public string RevisionReferenceSort
        {
            get { return _fRevisionReferenceSort; }
            set { SetPropertyValue("RevisionReferenceSort", ref _fRevisionReferenceSort, value); }
        }
        
        [Size(200)]
        public string Title
        {
            get { return _fTitle; }
            set { SetPropertyValue("Title", ref _fTitle, value); }
        }

        /// <summary>
        /// Maps StatusID to text: 1 Draft, 2 Active, 3 Inactive, 4 Obsolete; any other value,
        /// including 0 on a new object, yields 'DraftApproved'.
        /// </summary>
        [PersistentAlias("Iif(StatusID = 1, 'Draft', Iif(StatusID = 2, 'Active', Iif(StatusID = 3, 'Inactive', Iif(StatusID = 4, 'Obsolete', 'DraftApproved'))))")]
        public string StatusName
        {
            get { return (string)EvaluateAlias("StatusName"); }
        }

        private int _fStatusID;
        /// <summary>
        /// Plain integer status; GetChangeRequestFilter compares it against
        /// DocumentRevisionStatus.Draft cast to int.
        /// </summary>
        public int StatusID
        {
            get { return _fStatusID; }
            set { SetPropertyValue("StatusID", ref _fStatusID, value); }
        }

        [PersistentAttribute("ReviewDate")]
        public DateTime? ReviewDateTime
        {
            get { return _fReviewDateTime; }
            set { SetPropertyValue("ReviewDateTime", ref _fReviewDateTime, value); }
        }

        [ReportDateTimeAsString()]
        public DateTime? ActiveDate
        {
            get { return _fActiveDate; }
            set { SetPropertyValue("ActiveDate", ref _fActiveDate, value); }
        }
        /// <summary>
        /// Exposes the same value as ActiveDate under a second name without the
        /// ReportDateTimeAsString attribute; ImplementByDateTime and ObsoleteDateTime follow the
        /// same pattern.
        /// </summary>
        [PersistentAlias("ActiveDate")]
        public DateTime? ActiveDateTime
        {
            get { return (DateTime?)EvaluateAlias("ActiveDateTime"); }
        }

        /// <summary>
        /// Unlimited size maps to a large text column with no length cap.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string ChangeDetails
        {
            get { return _fChangeDetails; }
            set { SetPropertyValue("ChangeDetails", ref _fChangeDetails, value); }
        }
        [Size(200)]
        public string AttachmentName
        {
            get { return _fAttachmentName; }
            set { SetPropertyValue("AttachmentName", ref _fAttachmentName, value); }
        }
        [Size(200)]
        public string ChangeAttachmentName
        {
            get { return _fChangeAttachmentName; }
            set { SetPropertyValue("ChangeAttachmentName", ref _fChangeAttachmentName, value); }
        }

        [ReportDateTimeAsString()]
        public DateTime? ImplementByDate
        {
            get { return _fImplementByDate; }
            set { SetPropertyValue("ImplementByDate", ref _fImplementByDate, value); }
        }
        [PersistentAlias("ImplementByDate")]
        public DateTime? ImplementByDateTime
        {
            get { return (DateTime?)EvaluateAlias("ImplementByDateTime"); }
        }

        [PersistentAlias("ObsoleteDate")]
        public DateTime? ObsoleteDateTime
        {
            get { return (DateTime?)EvaluateAlias("ObsoleteDateTime"); }
        }

        [ReportDateTimeAsString()]
        public DateTime? ObsoleteDate
        {
            get { return _fObsoleteDate; }
            set { SetPropertyValue("ObsoleteDate", ref _fObsoleteDate, value); }
        }

        /// <summary>
        /// The property name differs from the stored column InactiveDate; criteria must use the
        /// property name.
        /// </summary>
        [PersistentAttribute("InactiveDate")]
        public DateTime? InactiveDateTime
        {
            get { return _fInactiveDateTime; }
            set { SetPropertyValue("InactiveDateTime", ref _fInactiveDateTime, value); }
        }

        [PersistentAttribute("CreatedByPersonID")]
        [ExplicitLoading()]
        public Person CreatedByPerson
        {
            get { return _fCreatedByPerson; }
            set { SetPropertyValue("CreatedByPerson", ref _fCreatedByPerson, value); }
        }

        
        public int AttachmentStorageType
        {
            get { return _fAttachmentStorageType; }
            set { SetPropertyValue("AttachmentStorageType", ref _fAttachmentStorageType, value); }
        }

        /// <summary>
        /// Stored in column DateCreated.
        /// </summary>
        [PersistentAttribute("DateCreated")]
        public DateTime? CreatedDateTime
        {
            get { return _fCreatedDateTime; }
            set { SetPropertyValue("CreatedDateTime", ref _fCreatedDateTime, value); }
        }

        public bool IsOnlyVisibleToAuthor
        {
            get { return fIsOnlyVisibleToAuthor; }
            set { SetPropertyValue("IsOnlyVisibleToAuthor", ref fIsOnlyVisibleToAuthor, value); }
        }


        [Size(SizeAttribute.Unlimited)]
        public string Keywords
        {
            get { return _fKeywords; }
            set { SetPropertyValue("Keywords", ref _fKeywords, value); }
        }

        /// <summary>
        /// Starts as an 8-byte array so BitConverter.ToInt64 in Version has enough bytes to read
        /// before a stored value is assigned; persisted in column Version.
        /// </summary>
        private byte[] _fRevisionVersion = new byte[8];
        [PersistentAttribute("Version")]
        public byte[] RevisionVersion
        {
            get { return _fRevisionVersion; }
            set { SetPropertyValue("RevisionVersion", ref _fRevisionVersion, value); }
        }

        /// <summary>
        /// Not stored; recomputed on each read by reading the first 8 bytes of the revision's
        /// version and of the parent Document's DocumentVersion as 64-bit integers and adding them,
        /// e.g. 5 and 3 give 8, so a change to either side changes the result.
        /// </summary>
        [NonPersistent()]
        public long Version
        {
            get { return BitConverter.ToInt64(RevisionVersion, 0) + BitConverter.ToInt64(Document.DocumentVersion, 0); }
        }

        /// <summary>
        /// Same null guard as the other person-name aliases, written with IsNull instead of "is
        /// null".
        /// </summary>
        [PersistentAlias("Iif(IsNull(CreatedByPerson), null, CreatedByPerson.FullName)")]
        public string CreatedByPersonName
        {
            get { return (string)EvaluateAlias("CreatedByPersonName"); }
        }

        /// <summary>
        /// These aliases read straight through the parent Document, so they follow whichever
        /// Document the revision is currently attached to.
        /// </summary>
        [PersistentAlias("Document.Number")]
        public string Number
        {
            get { return (string)EvaluateAlias("Number"); }
        }

        [PersistentAlias("Document.NumberSort")]
        [ReportBrowsable(false)]
        public string NumberSort
        {
            get { return (string)EvaluateAlias("NumberSort"); }
        }

        [PersistentAlias("Document.DocumentType")]
        public DocumentType DocumentType
        {
            get { return (DocumentType)EvaluateAlias("DocumentType"); }
        }

        [PersistentAlias("Document.DocumentTypeName")]
        public string DocumentTypeName
        {
            get { return (string)EvaluateAlias("DocumentTypeName"); }
        }

        [PersistentAlias("Document.DocumentTypeDescription")]
        public string DocumentTypeDescription
        {
            get { return (string)EvaluateAlias("DocumentTypeDescription"); }
        }

        [PersistentAlias("Document.DocumentType.UseDraftApproved")]
        public bool UseDraftApproved
        {
            get { return (bool)EvaluateAlias("UseDraftApproved"); }
        }

        /// <summary>
        /// The alias lets queries filter on this using the GetCurrentUserID criteria function; the
        /// getter instead calls GetCanAcknowledge once and caches the answer, so later changes to
        /// copy holders are not reflected for this object.
        /// </summary>
        [PersistentAlias("CopyHolders[Person.ID=GetCurrentUserID() AND CanAcknowledge=true].Count() > 0")]
        public bool CanAcknowledgeReceipt
        {
            get
            {
                if (_CanAcknowledgeReceipt == null)
                {                    
                    _CanAcknowledgeReceipt = GetCanAcknowledge();
                }
                return _CanAcknowledgeReceipt.Value;
            }
        }

        [PersistentAlias("Document.UserDefinedField1Description")]
        public string UserDefinedField1Description
        {
            get { return (string)EvaluateAlias("UserDefinedField1Description"); }
        }

        [PersistentAlias("Document.UserDefinedField2Description")]
        public string UserDefinedField2Description
        {
            get { return (string)EvaluateAlias("UserDefinedField2Description"); }
        }

        [PersistentAlias("Document.UserDefinedField3Description")]
        public string UserDefinedField3Description
        {
            get { return (string)EvaluateAlias("UserDefinedField3Description"); }
        }

        [PersistentAlias("Document.UserDefinedField4Description")]
        public string UserDefinedField4Description
        {
            get { return (string)EvaluateAlias("UserDefinedField4Description"); }
        }

        [PersistentAlias("Document.UserDefinedField5PersonName")]
        public string UserDefinedField5PersonName
        {
            get { return (string)EvaluateAlias("UserDefinedField5PersonName"); }
        }

        /// <summary>
        /// Yields 'No' both when the Document is unset and when it is not under review; the two
        /// text properties after it behave the same way.
        /// </summary>
        [PersistentAlias("Iif(Document is not null and Document.IsUnderReview, 'Yes', 'No')")]
        public string IsUnderReviewText
        {
            get { return (string)EvaluateAlias("IsUnderReviewText"); }
        }

        [PersistentAlias("Iif(Document is not null and Document.HasDraftRevision, 'Yes', 'No')")]
        public string HasDraftText
        {
            get { return (string)EvaluateAlias("HasDraftText"); }
        }

        [PersistentAlias("Iif(Document is not null and Document.HasDraftApprovedRevision, 'Yes', 'No')")]
        public string HasDraftApprovedText
        {
            get { return (string)EvaluateAlias("HasDraftApprovedText"); }
        }

        /// <summary>
        /// StartDate of the current approval cycle, or null when there is no cycle or its Status ID
        /// equals 1.
        /// </summary>
        [PersistentAlias("Iif(Not IsNull(LastApprovalCycle) And LastApprovalCycle.Status.ID != 1, LastApprovalCycle.StartDate, null)")]
        public DateTime? SubmissionDateTime
        {
            get { return (DateTime?)EvaluateAlias("SubmissionDateTime"); }
        }


        /// <summary>
        /// A single stored reference in column CurrentApprovalCycleID, separate from the
        /// ApprovalCycles association collection.
        /// </summary>
        [PersistentAttribute("CurrentApprovalCycleID")]
        public ApprovalCycle CurrentApprovalCycle
        {
            get { return mCurrentApprovalCycle; }
            set { SetPropertyValue("CurrentApprovalCycle", ref mCurrentApprovalCycle, value); }
        }

        /// <summary>
        /// Another name for CurrentApprovalCycle, used by SubmissionDateTime and Approvers.
        /// </summary>
        [PersistentAlias("CurrentApprovalCycle")]
        public ApprovalCycle LastApprovalCycle
        {
            get { return (ApprovalCycle)EvaluateAlias("LastApprovalCycle"); }
        }

        /// <summary>
        /// Latest creation time among the parent Document's notes.
        /// </summary>
        [PersistentAlias("Document.Notes.Max(DateTimeCreated)")]
        public DateTime? LastNoteAddedDateTime
        {
            get { return (DateTime?)EvaluateAlias("LastNoteAddedDateTime"); }
        }

        /// <summary>
        /// Cache for CanDistribute; null until GetCanDistribute has run once.
        /// </summary>
        private bool? _CanDistribute;
        [NonPersistent()]
        public bool CanDistribute
        {
            get
            {
                if (_CanDistribute == null)
                {
                    _CanDistribute = GetCanDistribute();
                }
                return _CanDistribute.Value;
            }
        }

        /// <summary>
        /// False when there is no current approval cycle, otherwise the cycle's own CanRespond
        /// value.
        /// </summary>
        [PersistentAlias("Iif(IsNull(CurrentApprovalCycle), false, CurrentApprovalCycle.CanRespond)")]
        public bool CanRespond
        {
            get { return (bool)EvaluateAlias("CanRespond"); }
        }

        /// <summary>
        /// True as soon as at least one check-out record references this revision.
        /// </summary>
        [PersistentAlias("CheckOuts.Count() > 0")]
        public bool IsCheckedOut
        {
            get { return (bool)EvaluateAlias("IsCheckedOut"); }
        }

        /// <summary>
        /// Joins Number and RevisionReference, e.g. Number "QP-01" and RevisionReference "B" give
        /// "QP-01 (B)".
        /// </summary>
        [PersistentAlias("Concat(Number,' (',RevisionReference,')')")]
        public string FriendlyName
        {
            get { return (string)EvaluateAlias("FriendlyName"); }
        }


        /// <summary>
        /// With exactly one attachment item that item is returned; with zero or several it falls
        /// back to IndexAttachmentItem, e.g. three items, one of them an index, returns the index
        /// item.
        /// </summary>
        [PersistentAlias("Iif(AttachmentItems.Count() == 1, AttachmentItems.Single(), IndexAttachmentItem)")]
        public RevisionAttachmentItem DefaultAttachmentItem
        {
            get { return (RevisionAttachmentItem)EvaluateAlias("DefaultAttachmentItem"); }
        }

        [PersistentAlias("Iif(AttachmentItems[IsIndex=true].Count() > 0, true, false)")]
        public bool HasIndexAttachmentItem
        {
            get { return (bool)EvaluateAlias("HasIndexAttachmentItem"); }
        }

        /// <summary>
        /// Latest ModifiedDateTime among index items that have one; protected because it only
        /// serves as a helper inside IndexAttachmentItem.
        /// </summary>
        [PersistentAlias("AttachmentItems[IsIndex=true And Not IsNull(ModifiedDateTime)].Max(ModifiedDateTime)")]
        protected DateTime? MostRecentIndexModified
        {
            get { return (DateTime?)EvaluateAlias("MostRecentIndexModified"); }
        }

        /// <summary>
        /// Inside the collection filter, ^ refers back to this revision, so each index item's
        /// ModifiedDateTime is compared with the revision's MostRecentIndexModified; when index
        /// items exist but none has a ModifiedDateTime, the filter matches nothing.
        /// </summary>
        [PersistentAlias("Iif(HasIndexAttachmentItem, AttachmentItems[IsIndex = true And Not IsNull(^.MostRecentIndexModified) And ModifiedDateTime = ^.MostRecentIndexModified].Single(), null)")]
        public RevisionAttachmentItem IndexAttachmentItem
        {
            get { return (RevisionAttachmentItem)EvaluateAlias("IndexAttachmentItem"); }
        }

        /// <summary>
        /// Not stored or loaded; it holds only what a caller assigns to it.
        /// </summary>
        [System.ComponentModel.DisplayName("Folder Name")]
        [NonPersistent]
        public string CurrentFolderName
        {
            get;
            set;
        }

        /// <summary>
        /// GetCollection returns the association collection for the named property, which XPO loads
        /// when it is first used.
        /// </summary>
        [ReportBrowsable(false)]
        [Association("Revision-Security", typeof(RevisionSecurity))]
        public XPCollection<RevisionSecurity> RevisionSecurities
        {
            get { return GetCollection<RevisionSecurity>("RevisionSecurities"); }
        }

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
        
        /// <summary>
        /// Starts from the parent Document's ChangeRequests collection and assigns the filter on
        /// each read, so it picks up this revision's current ID.
        /// </summary>
        public XPCollection<ChangeRequest> DocumentChangeRequests
        {
            get
            {
                var requests = Document.ChangeRequests;
                requests.Filter = GetChangeRequestFilter();
                return requests;
            }
        }

        [Association("DocumentRevisionCheckOutReferencesRevision", typeof(DocumentRevisionCheckOut))]
        public XPCollection<DocumentRevisionCheckOut> CheckOuts
        {
            get { return GetCollection<DocumentRevisionCheckOut>("CheckOuts"); }
        }

        [System.ComponentModel.DisplayName("Tags")]
        [Association("DocumentTagReferencesRevision", typeof(DocumentTag))]
        public XPCollection<DocumentTag> DocumentTags
        {
            get { return GetCollection<DocumentTag>("DocumentTags"); }
        }

        [Association("RevisionAttachmentItemReferencesRevision", typeof(RevisionAttachmentItem))]
        public XPCollection<RevisionAttachmentItem> AttachmentItems
        {
            get { return GetCollection<RevisionAttachmentItem>("AttachmentItems"); }
        }

        [Association("RevisionChangeAttachmentItemReferencesRevision", typeof(RevisionChangeAttachmentItem))]
        public XPCollection<RevisionChangeAttachmentItem> ChangeAttachmentItems
        {
            get { return GetCollection<RevisionChangeAttachmentItem>("ChangeAttachmentItems"); }
        }

        [System.ComponentModel.DisplayName("Actions")]
        [Association("RevisionDocumentAction", typeof(DocumentAction))]
        public XPCollection<DocumentAction> DocumentActions
        {
            get { return GetCollection<DocumentAction>("DocumentActions"); }
        }

        /// <summary>
        /// Builds an OR of five cases: any Rejected request; Implemented but not tied to a
        /// revision; Implemented in this revision; Implemented in a revision whose StatusID is
        /// Draft; Reviewed and raised against this revision. A request Implemented in another
        /// revision with StatusID 2 matches none of them. It does not restrict by Document, so
        /// callers must supply that.
        /// </summary>
        private CriteriaOperator GetChangeRequestFilter()
        {
            var filter = new GroupOperator(GroupOperatorType.Or);

            filter.Operands.Add(new BinaryOperator("Status.ID", ChangeRequestStatus.Rejected));

            filter.Operands.Add(new GroupOperator(GroupOperatorType.And,
                new CriteriaOperator[] { 
                    new BinaryOperator("Status.ID", ChangeRequestStatus.Implemented), 
                    new NullOperator("ImplementedInRevision") 
                }
            ));

            filter.Operands.Add(new GroupOperator(GroupOperatorType.And,
                new BinaryOperator("Status.ID", ChangeRequestStatus.Implemented), 
                new BinaryOperator("ImplementedInRevision.ID", this.ID)
            ));

            filter.Operands.Add(new GroupOperator(GroupOperatorType.And,
                new BinaryOperator("Status.ID", ChangeRequestStatus.Implemented), 
                new BinaryOperator("ImplementedInRevision.StatusID", (int)DocumentRevisionStatus.Draft)
            ));

            filter.Operands.Add(new GroupOperator(GroupOperatorType.And,
                new BinaryOperator("Status.ID", ChangeRequestStatus.Reviewed), 
                new BinaryOperator("RaisedAgainstRevision.ID", this.ID)
            ));

            return filter;
        }
        
        /// <summary>
        /// int.MinValue means not yet counted; the count is computed once, only while the session
        /// is valid and the object is neither loading nor saving, and until then the getter returns
        /// int.MinValue. The other count properties use the same scheme.
        /// </summary>
        private int mCopyHolderCount = int.MinValue;
        [NonPersistent]
        public int CopyHoldersCount
        {
            get
            {
                // Evaluate with a Count aggregate over an empty property name counts the
                // CopyHolder objects that match the criteria rather than loading them.
                if (this.GetSessionValid() && !IsLoading && !IsSaving)
                    if (mCopyHolderCount == int.MinValue)
                        mCopyHolderCount = (int)Session.Evaluate<CopyHolder>(new AggregateOperand(String.Empty, Aggregate.Count), new BinaryOperator("Revision.ID", this.ID));
                return mCopyHolderCount;
            }
        }

        private int mNotifiedOnlyCount = int.MinValue;
        [NonPersistent]
        public int NotifiedOnlysCount
        {
            get
            {
                if (this.GetSessionValid() && !IsLoading && !IsSaving)
                    if (mNotifiedOnlyCount == int.MinValue)
                        mNotifiedOnlyCount = (int)Session.Evaluate<NotifiedOnly>(new AggregateOperand(String.Empty, Aggregate.Count), new BinaryOperator("Revision.ID", this.ID));
                return mNotifiedOnlyCount;
            }
        }

        private int mChangeRequestCount = int.MinValue;
        [NonPersistent]
        public int ChangeRequestsCount
        {
            get
            {
                // Adds the parent Document's ID to the shared change-request filter so this count
                // selects the same requests as DocumentChangeRequests.
                if (this.GetSessionValid() && !IsLoading && !IsSaving)
                    if (mChangeRequestCount == int.MinValue)
                        mChangeRequestCount = (int)Session.Evaluate<ChangeRequest>(new AggregateOperand(String.Empty, Aggregate.Count), 
                            new GroupOperator(GroupOperatorType.And, 
                                new BinaryOperator("Document.ID", this.Document.ID), 
                                GetChangeRequestFilter()
                        )
                    );
                return mChangeRequestCount;
            }
        }

        private int mDocumentActionCount = int.MinValue;
        [NonPersistent]
        public int DocumentActionCount
        {
            get
            {
                if (this.GetSessionValid() && !IsLoading && !IsSaving)
                    if (mDocumentActionCount == int.MinValue)
                        mDocumentActionCount = (int)Session.Evaluate<DocumentAction>(new AggregateOperand(String.Empty, Aggregate.Count), new BinaryOperator("Revision.ID", this.ID));
                return mDocumentActionCount;
            }
        }

        private int mApproversCount = int.MinValue;
        [NonPersistent]
        public int ApproversCount
        {
            get
            {
                // Counts by loading the current cycle's ApprovalItems collection rather than with
                // an aggregate query; 0 when there is no current cycle.
                if (this.GetSessionValid() && !IsLoading && !IsSaving)
                    if (mApproversCount == int.MinValue)
                        mApproversCount = CurrentApprovalCycle != null ? CurrentApprovalCycle.ApprovalItems.Count : 0;
                return mApproversCount;
            }
        }

        private int mApproverNotesCount = int.MinValue;
        [NonPersistent]
        public int ApproverNotesCount
        {
            get
            {
                // Same pattern as ApproversCount, counting the current cycle's notes instead of
                // its items.
                if (this.GetSessionValid() && !IsLoading && !IsSaving)
                    if (mApproverNotesCount == int.MinValue)
                        mApproverNotesCount = CurrentApprovalCycle != null ? CurrentApprovalCycle.ApprovalCycleNotes.Count : 0;
                return mApproverNotesCount;
            }
        }

        /// <summary>
        /// Private field persisted in column AttachmentItemCount; this class never assigns it, so
        /// the value is whatever is stored in that column.
        /// </summary>
        [PersistentAttribute("AttachmentItemCount")]
        private int _AttachmentItemCount;
        [PersistentAlias("_AttachmentItemCount")]
        public int AttachmentItemCount
        {
            get { return _AttachmentItemCount; }
        }

        /// <summary>
        /// Based on the stored count column, not on the AttachmentItems collection.
        /// </summary>
        [PersistentAlias("_AttachmentItemCount > 0")]
        public bool HasAttachedFiles
        {
            get { return (bool)EvaluateAlias("HasAttachedFiles"); }
        }

        /// <summary>
        /// Falls back to an empty collection with loading disabled, so callers get something to
        /// enumerate instead of null when no Document is set.
        /// </summary>
        public XPCollection<DocumentReview> Reviews
        {
            get
            {
                return Document != null ? Document.Reviews : new XPCollection<DocumentReview>(Session, false);
            }
        }

        /// <summary>
        /// Same fallback as Reviews, reading the items of the current approval cycle.
        /// </summary>
        public XPCollection<ApprovalItem> Approvers
        {
            get
            {
                return LastApprovalCycle != null ? LastApprovalCycle.ApprovalItems : new XPCollection<ApprovalItem>(Session, false);
            }
        }

        /// <summary>
        /// Returns the same association collection as CopyHolders under another property name.
        /// </summary>
        public XPCollection<CopyHolder> CopyHoldersCollection 
        { 
            get
            { 
                return CopyHolders;
            }
        }

        private bool? mHasAttachedFiles;

        /// <summary>
        /// True when any copy holder or notified-only entry for this revision still has IsNotified
        /// false; the second query runs only when the first finds nothing.
        /// </summary>
        private Boolean GetCanDistribute()
        {
            var copyHolders = new XPQuery<CopyHolder>(Session);
            var notifiedOnlys = new XPQuery<NotifiedOnly>(Session);

            return copyHolders.Any(c => c.Revision.ID == this.ID && !c.IsNotified) || notifiedOnlys.Any(n => n.Revision.ID == this.ID && !n.IsNotified);
        }

        /// <summary>
        /// Runs the same test as the CanAcknowledgeReceipt alias as a LINQ query: a copy holder for
        /// this revision with CanAcknowledge set whose Person ID matches the current user from
        /// IdentityUtils.
        /// </summary>
        private Boolean GetCanAcknowledge()
        {
            var xpq = new XPQuery<CopyHolder>(Session);
            return xpq.Any(c => c.Revision.ID == this.ID
                                && c.CanAcknowledge
                                && c.Person.ID == IdentityUtils.GetCurrentUserID());
        }
    }
}
