/*
 * Maps the Document table as a summary entity with a unique Number, a type, notes, folder links
 * and revisions. Its revision-state flags are alias expressions that count Revisions by StatusID.
 * Two of those flags are turned into the strings 'Yes' or 'No'. ActiveRevision is guarded by
 * HasActiveRevision, so Single() is reached only when at least one revision has status 2.
 */
using System;
using System.Linq;
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    [Persistent("Document")]
    public class DocumentSummary : DocumentBaseObject
    {
        public DocumentSummary(Session session) : base(session) { }

        private string _fNumber;
        /// <summary>
        /// The unique IX_Number index stops two documents from being saved with the same Number;
        /// Size(200) sets the column width.
        /// </summary>
        [Indexed(Name = "IX_Number", Unique = true), Size(200)]
        public string Number
        {
            get { return _fNumber; }
            set { SetPropertyValue<string>("Number", ref _fNumber, value); }
        }

        private DocumentSummaryType _fDocumentType;
        /// <summary>
        /// ExplicitLoading(2) has XPO fetch the referenced type together with the document rather
        /// than on first access.
        /// </summary>
        [ExplicitLoading(2)]
        [Association("DocumentSummaryReferencesyDocumentSummaryType")]
        [Persistent("DocumentTypeID")]
        public DocumentSummaryType DocumentType { get { return _fDocumentType; } set { SetPropertyValue<DocumentSummaryType>("DocumentType", ref _fDocumentType, value); } }

        [PersistentAlias("Iif(DocumentType is null, null, DocumentType.Name)")]
        public string DocumentTypeDescription { get { return (string)EvaluateAlias("DocumentTypeDescription"); } }

        /// <summary>
        /// StatusID 2 is the value RevisionSummary.StatusName shows as 'Active'. For example,
        /// revisions with statuses 1, 2 and 3 make both this flag and HasDraftRevision true.
        /// </summary>
        [PersistentAlias("Revisions[StatusID=2].Count() > 0")]
        public bool HasActiveRevision { get { return (bool)EvaluateAlias("HasActiveRevision"); } }

        [PersistentAlias("Iif(HasActiveRevision, Revisions[StatusID=2].Single(), null)")]
        public Revision ActiveRevision { get { return (Revision)EvaluateAlias("ActiveRevision"); } }

        [PersistentAlias("Revisions[StatusID=1].Count() > 0")]
        public bool HasDraftRevision { get { return (bool)EvaluateAlias("HasDraftRevision"); } }

        [PersistentAlias("Iif(HasDraftRevision,'Yes','No')")]
        public string HasDraftText { get { return (string)EvaluateAlias("HasDraftText"); } }

        [PersistentAlias("Revisions[StatusID=5].Count() > 0")]
        public bool HasDraftApprovedRevision { get { return (bool)EvaluateAlias("HasDraftApprovedRevision"); } }

        [PersistentAlias("Iif(HasDraftApprovedRevision,'Yes','No')")]
        public string HasDraftApprovedText { get { return (string)EvaluateAlias("HasDraftApprovedText"); } }

        [Association("RevisionSummaryReferencesDocumentSummary", typeof(RevisionSummary))]
        public XPCollection<RevisionSummary> Revisions { get { return GetCollection<RevisionSummary>("Revisions"); } }

        [Association("DocumentSummaryNoteReferencesDocumentSummary", typeof(DocumentSummaryNote))]
        public XPCollection<DocumentSummaryNote> Notes { get { return GetCollection<DocumentSummaryNote>("Notes"); } }

        [Association("DocumentSummary-DocumentFolders", typeof(DocumentFolderDocumentSummary))]
        public XPCollection<DocumentFolderDocumentSummary> Folders { get { return GetCollection<DocumentFolderDocumentSummary>("Folders"); } }
    }
}
