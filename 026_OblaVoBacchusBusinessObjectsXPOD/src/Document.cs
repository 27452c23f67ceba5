/*
 * Persistent document record in an XPO data model, holding a unique number, four user-defined
 * lookup fields, two person references, a type, version bytes and associations to revisions,
 * reviews, notes, change requests and link tables. The revision and review status flags carry
 * PersistentAlias criteria for server-side filtering, but their getters return fields that
 * ClientOnLoaded fills once from a single LINQ query. When the base object reports IsClientSide,
 * the five many-to-many link collections are built from join queries into non-loading
 * XPCollections and cached per instance instead of the association collections. ReviewsCount is
 * counted once and cached behind an int.MinValue marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

using OblaVo.Bacchus.Security;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.XPO;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.Common;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    #region Document
    public class Document : DocumentBaseObject
    {   
        #region Member Variables
        /// <summary>
        /// Cached status flags read by the HasXxx and IsUnderReview getters; they stay false until
        /// ClientOnLoaded finds this document's row and then sets _clientLoaded so the query is not
        /// repeated.
        /// </summary>
        bool _HasDraftApprovedRevision;
        bool _IsUnderReview;
        bool _HasDraftRevision = false;
        bool _HasActiveRevision = false;
        bool _clientLoaded = false;

        string _fNumber = null;
        string _numberSort = null;
        DocumentUserDefinedField1 _fUserDefinedField1 = null;
        DocumentUserDefinedField2 _fUserDefinedField2 = null;
        DocumentUserDefinedField3 _fUserDefinedField3 = null;
        DocumentUserDefinedField4 _fUserDefinedField4 = null;
        Person _fUserDefinedField5Person = null;
        Person _fCreatedByPerson = null;
        DocumentType _fDocumentType = null;
        byte[] _fDocumentVersion = new Byte[8];
        /// <summary>
        /// int.MinValue marks "not counted yet"; a real count is never negative, so the marker
        /// cannot collide with a result.
        /// </summary>
        int mReviewsCount = int.MinValue;

        /// <summary>
        /// Per-instance caches for the client-side link lists; null until the matching getter first
        /// runs, and nothing in this class clears them afterwards, so later link changes are not
        /// reflected.
        /// </summary>
        XPCollection<DocumentDepartment> mRelatedDepartmentsClientSide = null;
        XPCollection<DocumentAreaOfStandard> mRelatedAreaOfStandardsClientSide = null;
        XPCollection<ProcessDocument> mRelatedProcessesClientSide = null;
        XPCollection<DocumentRelatedDocument> mRelatedDocumentsClientSide = null;
        XPCollection<DocumentFolderDocument> mDocumentFoldersClientSide = null;
        #endregion

        #region Constructors
        public Document(Session session) : base(session) { }
        #endregion

        #region Properties

        #region SQL
        #region Table Columns
        /// <summary>
        /// The unique index makes the database reject a second document with the same Number when
        /// it is saved.
        /// </summary>
        [Indexed(Name = "IX_Number", Unique = true)]
        [Size(200)]
        public string Number
        {
            get { return _fNumber; }
            set { SetPropertyValue<string>("Number", ref _fNumber, value); }
        }
        [ReportBrowsable(false)]
        [Size(600)]
        public string NumberSort
        {
            get { return _numberSort; }
            set { SetPropertyValue<string>("NumberSort", ref _numberSort, value); }
        }
        /// <summary>
        /// The association name must match the one on the counterpart collection in
        /// DocumentUserDefinedField1; ExplicitLoading(2) asks XPO to fetch the referenced object,
        /// two reference levels deep, along with this document rather than by a later query.
        /// </summary>
        [Association("DocumentReferencesyDocumentUserDefinedField1")]
        [Persistent("UserDefinedField1ID")]
        [ExplicitLoading(2)]
        public DocumentUserDefinedField1 UserDefinedField1
        {
            get { return _fUserDefinedField1; }
            set { SetPropertyValue<DocumentUserDefinedField1>("UserDefinedField1", ref _fUserDefinedField1, value); }
        }
        /// <summary>
        /// The alias lets the description be filtered and sorted on the server; in memory the
        /// getter evaluates the same expression, and Iif yields null when no field is set instead
        /// of failing on the null reference.
        /// </summary>
        [PersistentAlias("Iif(UserDefinedField1 is null, null, UserDefinedField1.CalculatedPath)")]
        public string UserDefinedField1Description
        {
            get { return (string) EvaluateAlias("UserDefinedField1Description"); }
        }
        [Association("DocumentReferencesyDocumentUserDefinedField2")]
        [Persistent("UserDefinedField2ID")]
        [ExplicitLoading(2)]
        public DocumentUserDefinedField2 UserDefinedField2
        {
            get { return _fUserDefinedField2; }
            set { SetPropertyValue<DocumentUserDefinedField2>("UserDefinedField2", ref _fUserDefinedField2, value); }
        }
        [PersistentAlias("Iif(UserDefinedField2 is null, null, UserDefinedField2.CalculatedPath)")]
        public string UserDefinedField2Description
        {
            get { return (string) EvaluateAlias("UserDefinedField2Description"); }
        }
        [Association("DocumentReferencesyDocumentUserDefinedField3")]
        [Persistent("UserDefinedField3ID")]
        [ExplicitLoading(2)]
        public DocumentUserDefinedField3 UserDefinedField3
        {
            get { return _fUserDefinedField3; }
            set { SetPropertyValue<DocumentUserDefinedField3>("UserDefinedField3", ref _fUserDefinedField3, value); }
        }
        [PersistentAlias("Iif(UserDefinedField3 is null, null, UserDefinedField3.CalculatedPath)")]
        public string UserDefinedField3Description
        {
            get { return (string) EvaluateAlias("UserDefinedField3Description"); }
        }
        [Association("DocumentReferencesyDocumentUserDefinedField4")]
        [Persistent("UserDefinedField4ID")]
        [ExplicitLoading(2)]
        public DocumentUserDefinedField4 UserDefinedField4
        {
            get { return _fUserDefinedField4; }
            set { SetPropertyValue<DocumentUserDefinedField4>("UserDefinedField4", ref _fUserDefinedField4, value); }
        }
        [PersistentAlias("Iif(UserDefinedField4 is null, null, UserDefinedField4.CalculatedPath)")]
        public string UserDefinedField4Description
        {
            get { return (string) EvaluateAlias("UserDefinedField4Description"); }
        }
        /// <summary>
        /// Unlike the user-defined fields, the Person references carry no Association, so Person
        /// gets no back-collection of documents for them.
        /// </summary>
        [Persistent("UserDefinedField5PersonID")]
        [ExplicitLoading(2)]
        public Person UserDefinedField5Person
        {
            get { return _fUserDefinedField5Person; }
            set { SetPropertyValue<Person>("UserDefinedField5Person", ref _fUserDefinedField5Person, value); }
        }
        [PersistentAlias("Iif(UserDefinedField5Person is null, null, UserDefinedField5Person.FullName)")]
        public string UserDefinedField5PersonName
        {
            get { return (string) EvaluateAlias("UserDefinedField5PersonName"); }
        }
        [Persistent("CreatedByPersonID")]
        [ExplicitLoading(2)]
        public Person CreatedByPerson
        {
            get { return _fCreatedByPerson; }
            set { SetPropertyValue<Person>("CreatedByPerson", ref _fCreatedByPerson, value); }
        }
        [Association("DocumentReferencesyDocumentType")]
        [Persistent("DocumentTypeID")]
        [ExplicitLoading(2)]
        public DocumentType DocumentType
        {
            get { return _fDocumentType; }
            set { SetPropertyValue<DocumentType>("DocumentType", ref _fDocumentType, value); }
        }
        /// <summary>
        /// Stored in the column named Version; a new instance starts with an 8-byte array rather
        /// than null.
        /// </summary>
        [Persistent("Version")]
        public byte[] DocumentVersion
        {
            get { return _fDocumentVersion; }
            set { SetPropertyValue<byte[]>("DocumentVersion", ref _fDocumentVersion, value); }
        }
        [PersistentAlias("Iif(DocumentType is null, null, DocumentType.Name)")]
        public string DocumentTypeName
        {
            get { return (string) EvaluateAlias("DocumentTypeName"); }
        }
        [PersistentAlias("Iif(DocumentType is null, null, DocumentType.CalculatedPath)")]
        public string DocumentTypeDescription
        {
            get { return (string) EvaluateAlias("DocumentTypeDescription"); }
        }
        /// <summary>
        /// The alias is used only when this property appears in criteria or sorting on the server;
        /// the getter ignores it and returns the flag cached by ClientOnLoaded, so in memory it
        /// keeps the value read at first access even if revisions change later in the session.
        /// </summary>
        [PersistentAlias("Revisions[StatusID = 2].Exists()")]
        public bool HasActiveRevision
        {
            get { ClientOnLoaded(); return _HasActiveRevision; }
        }
        /// <summary>
        /// Same caching as HasActiveRevision; the getter's value comes from the Any() test in
        /// ClientOnLoaded, not from this Single() expression.
        /// </summary>
        [PersistentAlias("Revisions[StatusID = 1].Single() is not null")]
        public bool HasDraftRevision
        {
            get { ClientOnLoaded(); return _HasDraftRevision; }
        }        
        /// <summary>
        /// True while at least one review has no ReviewedDate; the getter returns the cached value
        /// from ClientOnLoaded.
        /// </summary>
        [PersistentAlias("Reviews[ReviewedDate is null].Count() > 0 ")]
        public bool IsUnderReview
        {
            get { ClientOnLoaded(); return _IsUnderReview; }
        }
        [PersistentAlias("Revisions[StatusID = 5].Single() is not null")]
        public bool HasDraftApprovedRevision
        {
            get { ClientOnLoaded(); return _HasDraftApprovedRevision; }
        }
        /// <summary>
        /// Evaluated in memory on each read; returns null when no revision has StatusID 2.
        /// </summary>
        [PersistentAlias("Iif(HasActiveRevision, Revisions[StatusID = 2].Single(), null)")]
        public Revision ActiveRevision
        {
            get { return (Revision) EvaluateAlias("ActiveRevision"); }
        }

        #endregion
        #region Relationships
        /// <summary>
        /// Aggregated makes the revisions part of the document, so XPO deletes them together with
        /// it.
        /// </summary>
        [Aggregated, Association("RevisionReferencesDocument", typeof(Revision))]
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
        [ReportBrowsable(false)]
        [Association("TrainingEventTemplateReferencesDocument", typeof(TrainingEventTemplate))]
        public XPCollection<TrainingEventTemplate> TrainingEventTemplates
        {
            get { return GetCollection<TrainingEventTemplate>("TrainingEventTemplates"); }
        }
        /// <summary>
        /// On the client side the cached list built by RelatedDepartmentsClientSide is returned and
        /// the association collection is not touched; otherwise XPO's association collection is
        /// loaded as usual.
        /// </summary>
        [Association("RelatedDepartmentsDocuments", typeof(DocumentDepartment))]
        public XPCollection<DocumentDepartment> RelatedDepartments
        {
            get
            {
                if(this.IsClientSide)
                    return RelatedDepartmentsClientSide;
                else
                    return GetCollection<DocumentDepartment>("RelatedDepartments");
            }
        }
        [Association("DocumentRelatedAreaOfStandardDocuments", typeof(DocumentAreaOfStandard))]
        public XPCollection<DocumentAreaOfStandard> RelatedAreaOfStandards
        {
            get
            {
                if (this.IsClientSide)
                    return RelatedAreaOfStandardsClientSide;
                else
                    return GetCollection<DocumentAreaOfStandard>("RelatedAreaOfStandards");
            }
        }
        [Association("DocumentProcessDocuments", typeof(ProcessDocument))]
        public XPCollection<ProcessDocument> RelatedProcesses
        {
            get
            {
                if (this.IsClientSide)
                    return RelatedProcessesClientSide;
                else
                    return GetCollection<ProcessDocument>("RelatedProcesses");
            }
        }
        [Association("DocumentRelatedDocuments", typeof(DocumentRelatedDocument))]
        public XPCollection<DocumentRelatedDocument> RelatedDocuments
        {
            get
            {
                if(this.IsClientSide)
                    return RelatedDocumentsClientSide;
                else
                    return GetCollection<DocumentRelatedDocument>("RelatedDocuments");
            }
        }        
        [ReportBrowsable(false)]
        [Association("Document-DocumentFolders", typeof(DocumentFolderDocument))]
        public XPCollection<DocumentFolderDocument> DocumentFolders
        {
            get
            {
                if(this.IsClientSide)
                    return DocumentFoldersClientSide;
                else
                    return GetCollection<DocumentFolderDocument>("DocumentFolders");
            }
        }
        #endregion
        #endregion
        #region Non Persistent
        /// <summary>
        /// Passes straight through to RelatedAreaOfStandards, so it follows the same client-side
        /// switch.
        /// </summary>
        [ReportBrowsable(false)]
        public XPCollection<DocumentAreaOfStandard> DocumentRelatedStandardsCollection
        {
            get
            {
                return RelatedAreaOfStandards;
            }
        }       
        #endregion

        #region Client Side Lists (So it does require DB query just to show on the grid)
        /// <summary>
        /// Built once: the join selects each Department that has a DocumentDepartment link whose
        /// Document.ID equals this ID, and each one is wrapped in a new DocumentDepartment whose
        /// key points at that department and this document. For example, two matching link rows
        /// give a collection of two wrappers.
        /// </summary>
        [NonPersistent]
        XPCollection<DocumentDepartment> RelatedDepartmentsClientSide
        {
            get
            {
                if (mRelatedDepartmentsClientSide != null)
                    return mRelatedDepartmentsClientSide;
                else
                {
                    var relatedDepartments =
                        from dept in new XPQuery<Department>(Session)
                            join keys in new XPQuery<DocumentDepartment>(Session) on dept.ID equals keys.Department.ID
                        where keys.Document.ID == this.ID
                        select dept;
                    // ToList runs the query before Select, so the wrappers are created in memory
                    // rather than translated into SQL.
                    List<DocumentDepartment> result = relatedDepartments.ToList().Select(dept => new DocumentDepartment(Session) { Key = new DocumentDepartmentKey() { Department = dept, Document = this } }).ToList();
                    // Passing false disables loading, so the collection never queries the database
                    // itself and holds only the items added here.
                    mRelatedDepartmentsClientSide = new XPCollection<DocumentDepartment>(Session, false);
                    // An empty result still leaves a cached empty collection, so a document with
                    // no links is not queried again.
                    if (result.Any())
                        mRelatedDepartmentsClientSide.AddRange(result);
                    return mRelatedDepartmentsClientSide;
                }
            }
        }

        [NonPersistent]
        XPCollection<DocumentAreaOfStandard> RelatedAreaOfStandardsClientSide
        {
            get
            {
                if (mRelatedAreaOfStandardsClientSide != null)
                    return mRelatedAreaOfStandardsClientSide;
                else
                {
                    // Same pattern as the department list, joining AreaOfStandard through
                    // DocumentAreaOfStandard links that point at this document.
                    var relatedAreasOfStandard =
                        from aos in new XPQuery<AreaOfStandard>(Session)
                            join keys in new XPQuery<DocumentAreaOfStandard>(Session) on aos.ID equals keys.AreaOfStandard.ID
                        where keys.Document.ID == this.ID
                        select aos;
                    List<DocumentAreaOfStandard> result = relatedAreasOfStandard.ToList().Select(aos => new DocumentAreaOfStandard(Session) { Key = new DocumentAreaOfStandardKey() { AreaOfStandard = aos, Document = this } }).ToList();
                    mRelatedAreaOfStandardsClientSide = new XPCollection<DocumentAreaOfStandard>(Session, false);
                    if (result.Any())
                        mRelatedAreaOfStandardsClientSide.AddRange(result);
                    return mRelatedAreaOfStandardsClientSide;
                }
            }
        }

        [NonPersistent]
        XPCollection<ProcessDocument> RelatedProcessesClientSide
        {
            get
            {
                if (mRelatedProcessesClientSide != null)
                    return mRelatedProcessesClientSide;
                else
                {
                    // Same pattern, joining Process through ProcessDocument links whose Document
                    // is this one.
                    var relatedProcesses =
                        from process in new XPQuery<Process>(Session)
                            join keys in new XPQuery<ProcessDocument>(Session) on process.ID equals keys.Process.ID
                        where keys.Document.ID == this.ID
                        select process;
                    List<ProcessDocument> result = relatedProcesses.ToList().Select(process => new ProcessDocument(Session) { Key = new ProcessDocumentKey() { Process = process, Document = this } }).ToList();
                    mRelatedProcessesClientSide = new XPCollection<ProcessDocument>(Session, false);
                    if (result.Any())
                        mRelatedProcessesClientSide.AddRange(result);
                    return mRelatedProcessesClientSide;
                }
            }            
        }

        [NonPersistent]
        XPCollection<DocumentRelatedDocument> RelatedDocumentsClientSide
        {
            get
            {
                if (mRelatedDocumentsClientSide != null)
                    return mRelatedDocumentsClientSide;
                else
                {
                    // Self-join on Document: only links where this document is the Document side
                    // are listed, with the other side taken from RelatedDocument; links that name
                    // this document as RelatedDocument do not appear.
                    var relatedDocuments =
                        from doc in new XPQuery<Document>(Session)
                            join keys in new XPQuery<DocumentRelatedDocument>(Session) on doc.ID equals keys.RelatedDocument.ID
                        where keys.Document.ID == this.ID
                        select doc;
                    List<DocumentRelatedDocument> result = relatedDocuments.ToList().Select(doc => new DocumentRelatedDocument(Session) { Key = new DocumentRelatedDocumentKey() { RelatedDocument = doc, Document = this } }).ToList();
                    mRelatedDocumentsClientSide = new XPCollection<DocumentRelatedDocument>(Session, false);
                    if (result.Any())
                        mRelatedDocumentsClientSide.AddRange(result);
                    return mRelatedDocumentsClientSide;
                }
            }            
        }

        [NonPersistent]
        XPCollection<DocumentFolderDocument> DocumentFoldersClientSide
        {
            get
            {
                if (mDocumentFoldersClientSide != null)
                    return mDocumentFoldersClientSide;
                else
                {
                    // Same pattern, joining DocumentFolder through DocumentFolderDocument links
                    // whose Document is this one.
                    var documentFolders =
                        from folder in new XPQuery<DocumentFolder>(Session)
                            join keys in new XPQuery<DocumentFolderDocument>(Session) on folder.ID equals keys.DocumentFolder.ID
                        where keys.Document.ID == this.ID
                        select folder;
                    List<DocumentFolderDocument> result = documentFolders.ToList().Select(folder => new DocumentFolderDocument(Session) { Key = new DocumentFolderDocumentKey() { DocumentFolder = folder, Document = this } }).ToList();
                    mDocumentFoldersClientSide = new XPCollection<DocumentFolderDocument>(Session, false);
                    if (result.Any())
                        mDocumentFoldersClientSide.AddRange(result);
                    return mDocumentFoldersClientSide;
                }
            }            
        }

        #endregion
        #region Additional
        [ReportBrowsable(false)]
        public Int32 ReviewsCount
        {
            get
            {
                // Counting is skipped while the session is invalid or the object is loading or
                // saving; a read at those times returns the stored value, which is int.MinValue if
                // no count has been taken yet.
                if (OblaVo.Bacchus.Xpo.Common.XpoExtensions.GetSessionValid(this) && !base.IsLoading && !base.IsSaving)
                    if (mReviewsCount == int.MinValue)
                        mReviewsCount = (Int32)Session.Evaluate<DocumentReview>(new AggregateOperand("", Aggregate.Count), new BinaryOperator("Document.ID", this.ID));

                return mReviewsCount;
            }
        }
        #endregion

        #endregion

        #region XPO Methods
        /// <summary>
        /// Fills all four cached flags from one query against this document's ID, each flag an
        /// Any() over its Revisions or Reviews, instead of one query per flag.
        /// </summary>
        private void ClientOnLoaded()
        {
            if (!_clientLoaded)
            {
                var query =
                    from d in new XPQuery<Document>(Session)
                    where d.ID == this.ID
                    select new
                    {
                        HasDraft = d.Revisions.Any(r => r.StatusID == (int)DocumentRevisionStatus.Draft),
                        HasDraftApproved = d.Revisions.Any(r => r.StatusID == 5),
                        HasActive = d.Revisions.Any(r => r.StatusID == 2),
                        UserReview = d.Reviews.Any(r => r.ReviewedDate == null)
                    };

                // No row matches this ID for a document that has not been saved yet; the flags
                // then stay false and are read again on the next call.
                var doc = query.SingleOrDefault();
                if (doc == null)
                    return;

                this._HasDraftRevision = doc.HasDraft;
                this._HasDraftApprovedRevision = doc.HasDraftApproved;
                this._HasActiveRevision = doc.HasActive;
                this._IsUnderReview = doc.UserReview;

                // Set last, so that when no row is found the method returns before this line and
                // the next flag read queries again.
                this._clientLoaded = true;
            }
        }
        #endregion
    }
    #endregion
}
