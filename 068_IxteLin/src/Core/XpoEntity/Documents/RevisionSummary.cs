/*
 * Maps the Revision table as a summary of one document revision. It stores dates, a status number
 * and an attachment storage setting, and exposes the rest as alias expressions over related
 * objects. Number and DocumentTypeDescription are read through the parent DocumentSummary.
 * LastNoteAddedDateTime looks at notes on that document, so every revision of a document reports
 * the same note time. Attachment selection is layered: HasIndexAttachmentItem and
 * IndexAttachmentItem look at items flagged IsIndex, and DefaultAttachmentItem falls back to
 * IndexAttachmentItem unless there is exactly one item.
 */
using System;
using System.Linq;
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    [Persistent("Revision")]
    public class RevisionSummary : DocumentBaseObject
    {
        public RevisionSummary(Session session) : base(session) { }

        private DocumentSummary _fDocument;
        [Association("RevisionSummaryReferencesDocumentSummary")]
        [Persistent("DocumentID")]
        [ExplicitLoading(2)]
        public DocumentSummary Document { get { return _fDocument; } set { SetPropertyValue<DocumentSummary>("Document", ref _fDocument, value); } }

        private string _fRevisionReference;
        [Size(200)]
        public string RevisionReference { get { return _fRevisionReference; } set { SetPropertyValue<string>("RevisionReference", ref _fRevisionReference, value); } }

        private string _fTitle;
        [Size(200)]
        public string Title { get { return _fTitle; } set { SetPropertyValue<string>("Title", ref _fTitle, value); } }

        /// <summary>
        /// Status numbers 1, 2 and 3 map to 'Draft', 'Active' and 'Inactive'. Any other value,
        /// including the default 0 of a new object, falls through to 'Obsolete'.
        /// </summary>
        [PersistentAlias("Iif(StatusID = 1, 'Draft', Iif(StatusID = 2, 'Active', Iif(StatusID = 3, 'Inactive', 'Obsolete')))")]
        public string StatusName { get { return (string)EvaluateAlias("StatusName"); } }

        private int _fStatusID;
        public int StatusID { get { return _fStatusID; } set { SetPropertyValue<int>("StatusID", ref _fStatusID, value); } }

        private DateTime? _fReviewDateTime;
        [Persistent("ReviewDate")]
        public DateTime? ReviewDateTime { get { return _fReviewDateTime; } set { SetPropertyValue<DateTime?>("ReviewDateTime", ref _fReviewDateTime, value); } }

        private DateTime? _fActiveDateTime;
        [Persistent("ActiveDate")]
        public DateTime? ActiveDateTime { get { return _fActiveDateTime; } set { SetPropertyValue<DateTime?>("ActiveDateTime", ref _fActiveDateTime, value); } }

        private int _fAttachmentStorageType;
        public int AttachmentStorageType { get { return _fAttachmentStorageType; } set { SetPropertyValue("AttachmentStorageType", ref _fAttachmentStorageType, value); } }

        /// <summary>
        /// With one attachment item, that item is returned whatever its flag. With three items and
        /// exactly one flagged, the flagged item is returned. With three items and none or two
        /// flagged, or with no items at all, the result is null.
        /// </summary>
        [PersistentAlias("Iif(AttachmentItems.Count() == 1, AttachmentItems.Single(), IndexAttachmentItem)")]
        public RevisionSummaryAttachmentItem DefaultAttachmentItem { get { return (RevisionSummaryAttachmentItem)EvaluateAlias("DefaultAttachmentItem"); } }
        
        [PersistentAlias("AttachmentItems.Count() > 0")]
        public bool HasAttachment { get { return (bool)EvaluateAlias("HasAttachment"); } }

        /// <summary>
        /// True for one or more flagged items, so it can be true while IndexAttachmentItem is null,
        /// for example when two items carry the flag.
        /// </summary>
        [PersistentAlias("Iif(AttachmentItems[IsIndex=true].Count() > 0, true, false)")]
        public bool HasIndexAttachmentItem { get { return (bool)EvaluateAlias("HasIndexAttachmentItem"); } }

        /// <summary>
        /// Guarded by the count of flagged items, so it is null rather than a failed Single() unless
        /// exactly one item is flagged.
        /// </summary>
        [PersistentAlias("Iif(AttachmentItems[IsIndex=true].Count() == 1, AttachmentItems[IsIndex=true].Single(), null)")]
        public RevisionSummaryAttachmentItem IndexAttachmentItem { get { return (RevisionSummaryAttachmentItem)EvaluateAlias("IndexAttachmentItem"); } }

        private DateTime? _fImplementByDateTime;
        [Persistent("ImplementByDate")]
        public DateTime? ImplementByDateTime { get { return _fImplementByDateTime; } set { SetPropertyValue<DateTime?>("ImplementByDateTime", ref _fImplementByDateTime, value); } }

        [PersistentAlias("Document.Number")]
        public string Number { get { return (string)EvaluateAlias("Number"); } }

        [PersistentAlias("Document.DocumentTypeDescription")]
        public string DocumentTypeDescription { get { return (string)EvaluateAlias("DocumentTypeDescription"); } }

        /// <summary>
        /// The ^ refers to this revision, so submitted cycles are kept only while this revision's
        /// StatusID is 1. The result is the latest StartDate among them: of two submitted cycles,
        /// the one that started later wins.
        /// </summary>
        [PersistentAlias("ApprovalCycles[Submitted And ^.StatusID = 1].Max(StartDate)")]
        public DateTime? SubmissionDateTime { get { return (DateTime?)EvaluateAlias("SubmissionDateTime"); } }

        /// <summary>
        /// Computed in memory from the Number alias and RevisionReference; for example, Number
        /// 'A-12' and reference 'C' give 'A-12 (C)'. Because it is non-persistent, it cannot be
        /// used in database criteria.
        /// </summary>
        [NonPersistent]
        public string FriendlyName { get { return String.Format("{0} ({1})", Number, RevisionReference); } }

        [Association("RevisionSummary-Security", typeof(RevisionSummarySecurity))]
        public XPCollection<RevisionSummarySecurity> RevisionSecurities { get { return GetCollection<RevisionSummarySecurity>("RevisionSecurities"); } }

        [Association("RevisionSummary-SecurityInvalidation", typeof(DocumentSummarySecurityInvalidation))]
        [ExplicitLoading(1)]
        public XPCollection<DocumentSummarySecurityInvalidation> SecurityInvalidations { get { return GetCollection<DocumentSummarySecurityInvalidation>("SecurityInvalidations"); } }

        [Association("CopyHolderSummaryReferencesRevisionSummary", typeof(CopyHolderSummary))]
        public XPCollection<CopyHolderSummary> CopyHolders { get { return GetCollection<CopyHolderSummary>("CopyHolders"); } }

        [Association("RevisionSummaryAttachmentItemReferencesRevisionSummary", typeof(RevisionSummaryAttachmentItem))]
        public XPCollection<RevisionSummaryAttachmentItem> AttachmentItems { get { return GetCollection<RevisionSummaryAttachmentItem>("AttachmentItems"); } }

        [Association("ApprovalCycleSummaryReferencesRevisionSummary", typeof(ApprovalCycleSummary))]
        public XPCollection<ApprovalCycleSummary> ApprovalCycles { get { return GetCollection<ApprovalCycleSummary>("ApprovalCycles"); } }

        [PersistentAlias("Document.Notes.Max(DateTimeCreated)")]
        public DateTime? LastNoteAddedDateTime { get { return (DateTime?)EvaluateAlias("LastNoteAddedDateTime"); } }
    }
}
