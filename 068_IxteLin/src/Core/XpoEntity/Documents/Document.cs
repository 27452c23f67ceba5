/*
 * Holds a document header: a unique number, four user-defined lookup references, a user-defined
 * person, the creator, the type, a version byte array, and collections of revisions, change
 * requests, notes, reviews and link entities. Most references come with alias properties that
 * return -1 or null when empty, so grids and criteria can read them without null checks. Revision
 * state is computed inside alias expressions by filtering the Revisions collection on StatusID.
 * ReviewsCount runs a separate count query against DocumentReview and caches the result on the
 * instance.
 */
namespace IxteLin.Core.XpoEntity.Documents
{
    using System;
    using DevExpress.Xpo;

    public class Document : DocumentBaseObject
    {
        private string _fNumber;
        private DocumentUserDefinedField1 _fUserDefinedField1;
        private DocumentUserDefinedField2 _fUserDefinedField2;
        private DocumentUserDefinedField3 _fUserDefinedField3;
        private DocumentUserDefinedField4 _fUserDefinedField4;
        private Person _fUserDefinedField5Person;
        private Person _fCreatedByPerson;
        private DocumentType _fDocumentType;
        /// <summary>
        /// New documents start with an eight-byte array rather than null, so reading
        /// DocumentVersion on an unsaved object never returns null unless a caller sets it so.
        /// </summary>
        private byte[] _fDocumentVersion = new byte[8];

        public Document(Session session) : base(session) { }

        /// <summary>
        /// The unique database index on Number makes saving a second document with an existing
        /// number fail at the data store. The value is limited to 200 characters.
        /// </summary>
        [Indexed(Name = "IX_Number", Unique = true), Size(200)]
        public string Number
        {
            get { return _fNumber; }
            set { SetPropertyValue("Number", ref _fNumber, value); }
        }

        /// <summary>
        /// ExplicitLoading(2) loads the referenced lookup together with the document. The
        /// association name pairs this reference with a collection on the lookup type.
        /// </summary>
        [Association("DocumentReferencesyDocumentUserDefinedField1"), Persistent("UserDefinedField1ID"), ExplicitLoading(2)]
        public DocumentUserDefinedField1 UserDefinedField1
        {
            get { return _fUserDefinedField1; }
            set { SetPropertyValue("UserDefinedField1", ref _fUserDefinedField1, value); }
        }
        /// <summary>
        /// Gives -1 when no value is chosen, following the same -1 convention as the other ID
        /// aliases here.
        /// </summary>
        [PersistentAlias("Iif(UserDefinedField1 is null, -1, UserDefinedField1.ID)")]
        public int UserDefinedField1ID
        {
            get { return (int)(EvaluateAlias("UserDefinedField1ID")); }
        }
        /// <summary>
        /// Shows the lookup's stored CalculatedPath rather than a name, and null when the reference
        /// is empty. Fields 2 to 4 follow the same pattern.
        /// </summary>
        [PersistentAlias("Iif(UserDefinedField1 is null, null, UserDefinedField1.CalculatedPath)")]
        public string UserDefinedField1Description
        {
            get { return (string)(EvaluateAlias("UserDefinedField1Description")); }
        }

        [Association("DocumentReferencesyDocumentUserDefinedField2"), Persistent("UserDefinedField2ID"), ExplicitLoading(2)]
        public DocumentUserDefinedField2 UserDefinedField2
        {
            get { return _fUserDefinedField2; }
            set { SetPropertyValue("UserDefinedField2", ref _fUserDefinedField2, value); }
        }
        [PersistentAlias("Iif(UserDefinedField2 is null, -1, UserDefinedField2.ID)")]
        public int UserDefinedField2ID
        {
            get { return (int)(EvaluateAlias("UserDefinedField2ID")); }
        }
        [PersistentAlias("Iif(UserDefinedField2 is null, null, UserDefinedField2.CalculatedPath)")]
        public string UserDefinedField2Description
        {
            get { return (string)(EvaluateAlias("UserDefinedField2Description")); }
        }

        [Association("DocumentReferencesyDocumentUserDefinedField3"), Persistent("UserDefinedField3ID"), ExplicitLoading(2)]
        public DocumentUserDefinedField3 UserDefinedField3
        {
            get { return _fUserDefinedField3; }
            set { SetPropertyValue("UserDefinedField3", ref _fUserDefinedField3, value); }
        }
        [PersistentAlias("Iif(UserDefinedField3 is null, -1, UserDefinedField3.ID)")]
        public int UserDefinedField3ID
        {
            get { return (int)(EvaluateAlias("UserDefinedField3ID")); }
        }
        [PersistentAlias("Iif(UserDefinedField3 is null, null, UserDefinedField3.CalculatedPath)")]
        public string UserDefinedField3Description
        {
            get { return (string)(EvaluateAlias("UserDefinedField3Description")); }
        }

        [Association("DocumentReferencesyDocumentUserDefinedField4"), Persistent("UserDefinedField4ID"), ExplicitLoading(2)]
        public DocumentUserDefinedField4 UserDefinedField4
        {
            get { return _fUserDefinedField4; }
            set { SetPropertyValue("UserDefinedField4", ref _fUserDefinedField4, value); }
        }
        [PersistentAlias("Iif(UserDefinedField4 is null, -1, UserDefinedField4.ID)")]
        public int UserDefinedField4ID
        {
            get { return (int)(EvaluateAlias("UserDefinedField4ID")); }
        }
        [PersistentAlias("Iif(UserDefinedField4 is null, null, UserDefinedField4.CalculatedPath)")]
        public string UserDefinedField4Description
        {
            get { return (string)(EvaluateAlias("UserDefinedField4Description")); }
        }

        /// <summary>
        /// Unlike fields 1 to 4, field 5 references a Person, so its text alias reads FullName
        /// instead of CalculatedPath.
        /// </summary>
        [Association("DocumentReferencesPerson1"), Persistent("UserDefinedField5PersonID"), ExplicitLoading(2)]
        public Person UserDefinedField5Person
        {
            get { return _fUserDefinedField5Person; }
            set { SetPropertyValue("UserDefinedField5Person", ref _fUserDefinedField5Person, value); }
        }
        [PersistentAlias("Iif(UserDefinedField5Person is null, -1, UserDefinedField5Person.ID)")]
        public int UserDefinedField5PersonID
        {
            get { return (int)(EvaluateAlias("UserDefinedField5PersonID")); }
        }
        [PersistentAlias("Iif(UserDefinedField5Person is null, null, UserDefinedField5Person.FullName)")]
        public string UserDefinedField5PersonName
        {
            get { return (string)(EvaluateAlias("UserDefinedField5PersonName")); }
        }

        /// <summary>
        /// The creator reference has its own association name, which keeps it apart from the
        /// field-5 Person reference. Unlike that reference, it has no ID or name aliases.
        /// </summary>
        [Association("DocumentReferencesPerson"), Persistent("CreatedByPersonID"), ExplicitLoading(2)]
        public Person CreatedByPerson
        {
            get { return _fCreatedByPerson; }
            set { SetPropertyValue("CreatedByPerson", ref _fCreatedByPerson, value); }
        }

        [Association("DocumentReferencesyDocumentType"), Persistent("DocumentTypeID"), ExplicitLoading(2)]
        public DocumentType DocumentType
        {
            get { return _fDocumentType; }
            set { SetPropertyValue("DocumentType", ref _fDocumentType, value); }
        }
        [PersistentAlias("Iif(DocumentType is null, null, DocumentType.Name)")]
        public string DocumentTypeDescription
        {
            get { return (string)(EvaluateAlias("DocumentTypeDescription")); }
        }

        /// <summary>
        /// Counts revisions whose StatusID is 2. Because the filter lives in an alias, the property
        /// can also be used in query criteria, not only read in memory.
        /// </summary>
        [PersistentAlias("Revisions[StatusID=2].Count() > 0")]
        public bool HasActiveRevision
        {
            get { return (bool)(EvaluateAlias("HasActiveRevision")); }
        }
        /// <summary>
        /// Iif reaches Single only when HasActiveRevision is true, so a document with no matching
        /// revision yields null instead of evaluating Single on an empty set.
        /// </summary>
        [PersistentAlias("Iif(HasActiveRevision, Revisions[StatusID=2].Single(), null)")]
        public Revision ActiveRevision
        {
            get { return (Revision)(EvaluateAlias("ActiveRevision")); }
        }
        /// <summary>
        /// The same count test with StatusID 1. HasDraftText turns the result into the text 'Yes'
        /// or 'No'.
        /// </summary>
        [PersistentAlias("Revisions[StatusID=1].Count() > 0")]
        public bool HasDraftRevision
        {
            get { return (bool)(EvaluateAlias("HasDraftRevision")); }
        }
        [PersistentAlias("Iif(HasDraftRevision,'Yes','No')")]
        public string HasDraftText
        {
            get { return (string)(EvaluateAlias("HasDraftText")); }
        }
        /// <summary>
        /// The same count test with StatusID 5, turned into 'Yes' or 'No' by HasDraftApprovedText.
        /// </summary>
        [PersistentAlias("Revisions[StatusID=5].Count() > 0")]
        public bool HasDraftApprovedRevision
        {
            get { return (bool)(EvaluateAlias("HasDraftApprovedRevision")); }
        }
        [PersistentAlias("Iif(HasDraftApprovedRevision,'Yes','No')")]
        public string HasDraftApprovedText
        {
            get { return (string)(EvaluateAlias("HasDraftApprovedText")); }
        }

        /// <summary>
        /// Stored in the column named Version, although the property is called DocumentVersion.
        /// </summary>
        [Persistent("Version")]
        public byte[] DocumentVersion
        {
            get { return _fDocumentVersion; }
            set { SetPropertyValue("DocumentVersion", ref _fDocumentVersion, value); }
        }

        /// <summary>
        /// The many side of the revision association. Every StatusID filter in the aliases above
        /// reads this collection.
        /// </summary>
        [Association("RevisionReferencesDocument", typeof(Revision))]
        public XPCollection<Revision> Revisions
        {
            get { return GetCollection<Revision>("Revisions"); }
        }
        [Association("ChangeRequestReferencesDocument", typeof(ChangeRequest))]
        public XPCollection<ChangeRequest> ChangeRequests
        {
            get { return GetCollection<ChangeRequest>("ChangeRequests"); }
        }
        [Association("DocumentNoteReferencesDocument", typeof(DocumentNote))]
        public XPCollection<DocumentNote> Notes
        {
            get { return GetCollection<DocumentNote>("Notes"); }
        }
        [Association("DocumentReviewReferencesDocument", typeof(DocumentReview))]
        public XPCollection<DocumentReview> Reviews
        {
            get { return GetCollection<DocumentReview>("Reviews"); }
        }

        /// <summary>
        /// This and the following link collections hold join-entity objects such as
        /// DocumentDepartment, so a relation is added by creating one of those objects rather than
        /// adding the target directly.
        /// </summary>
        [Association("RelatedDepartmentsDocuments", typeof(DocumentDepartment))]
        public XPCollection<DocumentDepartment> RelatedDepartments
        {
            get { return GetCollection<DocumentDepartment>("RelatedDepartments"); }
        }

        [Association("DocumentRelatedAreaOfStandardDocuments", typeof(DocumentAreaOfStandard))]
        public XPCollection<DocumentAreaOfStandard> RelatedAreaOfStandards
        {
            get { return GetCollection<DocumentAreaOfStandard>("RelatedAreaOfStandards"); }
        }

        [Association("DocumentProcessDocuments", typeof(ProcessDocument))]
        public XPCollection<ProcessDocument> RelatedProcesses
        {
            get { return GetCollection<ProcessDocument>("RelatedProcesses"); }
        }

        [Association("DocumentRelatedDocuments", typeof(DocumentRelatedDocument))]
        public XPCollection<DocumentRelatedDocument> RelatedDocuments
        {
            get { return GetCollection<DocumentRelatedDocument>("RelatedDocuments"); }
        }

        [Association("Document-DocumentFolders", typeof(DocumentFolderDocument))]
        public XPCollection<DocumentFolderDocument> Folders
        {
            get { return GetCollection<DocumentFolderDocument>("Folders"); }
        }

        /// <summary>
        /// Int32.MinValue marks a count not yet taken. A real row count is never negative, so the
        /// marker cannot collide with a result.
        /// </summary>
        int mReviewsCount = Int32.MinValue;
        public int ReviewsCount
        {
            get
            {
                // While the object is loading or saving, the query is skipped and the cached value
                // is returned, which is Int32.MinValue if no count has been taken yet.
                if (!IsLoading && !IsSaving)
                {
                    if (mReviewsCount == Int32.MinValue)
                    {
                        // Counts DocumentReview rows whose Document.ID equals this document's ID,
                        // without loading the Reviews collection. The empty aggregate operand
                        // counts the rows themselves, and the result is cast to int.
                        mReviewsCount = (int)Session.Evaluate<DocumentReview>(new DevExpress.Data.Filtering.AggregateOperand(string.Empty, DevExpress.Data.Filtering.Aggregate.Count), new DevExpress.Data.Filtering.BinaryOperator("Document.ID", this.ID));
                    }
                }
                // Once set, the cached count is kept for this object's lifetime, since nothing
                // here clears it. Reviews added afterwards are therefore not reflected on the same
                // instance.
                return mReviewsCount;
            }
        }
    }
}
