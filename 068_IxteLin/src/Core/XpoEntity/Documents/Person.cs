/*
 * Stores a person with a full name, an archive flag and optional links to a Department, a Customer
 * and a Supplier. Each link has a matching alias that returns the linked record's CalculatedPath,
 * or null when the link is empty, so lists can show and filter by it without loading the related
 * object. The remaining properties are collection ends of associations from other document
 * entities. XPO matches each one to its reference end by association name and loads it on first
 * access.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using Garnoro.BusinessObjects.Common;
using Garnoro.BusinessObjects.CommonTypes;
using Velnozo.Cst.Common;
using Garnoro.BusinessObjects.Security;

namespace IxteLin.Core.XpoEntity.Documents
{
	public class Person : DocumentBaseObject
	{
        private string _fFullName;
        [Size(610)]
        public string FullName
        {
            get { return _fFullName; }
            set { SetPropertyValue("FullName", ref _fFullName, value); }
        }
		
        private Department _fDepartment;
		/// <summary>
		/// This alias sits next to the _fDepartment field but is computed from the Department
		/// property; it returns null when no department is set.
		/// </summary>
		[PersistentAlias("Iif(Department is null, null, Department.CalculatedPath)")]
        public string DepartmentDescription
		{
            get { return ((string)(EvaluateAlias("DepartmentDescription"))); }
        }
        
        [Association("PersonReferencesyDepartment")]
        [Persistent(@"DepartmentID")]
        [ExplicitLoading(2)]
        public Department Department
        {
            get { return _fDepartment; }
            set { SetPropertyValue("Department", ref _fDepartment, value); }
        }
        
        private Customer _fCustomer;
        /// <summary>
        /// Loaded eagerly in the same way as Department; the foreign key is stored in the
        /// CustomerID column.
        /// </summary>
        [Association("PersonReferencesyCustomer")]
        [Persistent(@"CustomerID")]
        [ExplicitLoading(2)]
        public Customer Customer
        {
            get { return _fCustomer; }
            set { SetPropertyValue("Customer", ref _fCustomer, value); }
        }
        
		[PersistentAlias("Iif(Customer is null, null, Customer.CalculatedPath)")]
        public string CustomerDescription
		{
            get { return ((string)(EvaluateAlias("CustomerDescription"))); }
        }
        
        private Supplier _fSupplier;
		/// <summary>
		/// The foreign key is stored in the SupplierID column, and the supplier is loaded eagerly
		/// to a depth of two like the other links.
		/// </summary>
		[Persistent(@"SupplierID"), Association("PersonReferencesySupplier")]
        [ExplicitLoading(2)]
        public Supplier Supplier
		{
            get { return _fSupplier; }
            set { SetPropertyValue("Supplier", ref _fSupplier, value); }
        }
        
        [PersistentAlias("Iif(Supplier is null, null, Supplier.CalculatedPath)")]
        public string SupplierDescription
		{
            get { return ((string)(EvaluateAlias("SupplierDescription"))); }
        }
        
		private bool _fIsArchived;
        /// <summary>
        /// Maps to the IsDeleted column: setting IsArchived to true only flags the row and does not
        /// remove it.
        /// </summary>
        [Persistent(@"IsDeleted")]
        public bool IsArchived
        {
            get { return _fIsArchived; }
            set { SetPropertyValue("IsArchived", ref _fIsArchived, value); }
        }
		
		/// <summary>
		/// Each collection below is bound only by its association name. Renaming a name here
		/// without making the same change on the reference end breaks the pairing.
		/// </summary>
		[Association("ApprovalItemReferencesPerson1", typeof(ApprovalItem))]
        public XPCollection<ApprovalItem> ApprovalItems
		{
            get { return GetCollection<ApprovalItem>("ApprovalItems"); }
        }
        
        [Association("DocumentReviewReferencesPerson1", typeof(DocumentReview))]
        public XPCollection<DocumentReview> Reviews
		{
            get { return GetCollection<DocumentReview>("Reviews"); }
        }
        
        /// <summary>
        /// These three collections of the same type need distinct association names. Each name
        /// selects a different reference end on CopyHolder, so CopyHolders, CopyHolders2 and
        /// CopyHolders3 hold separate sets.
        /// </summary>
        [Association("CopyHolderReferencesPerson1", typeof(CopyHolder))]
        public XPCollection<CopyHolder> CopyHolders
		{
            get { return GetCollection<CopyHolder>("CopyHolders"); }
        }
        
        [Association("CopyHolderReferencesPerson2", typeof(CopyHolder))]
        public XPCollection<CopyHolder> CopyHolders2
		{
            get { return GetCollection<CopyHolder>("CopyHolders2"); }
        }
        
        [Association("CopyHolderReferencesPerson3", typeof(CopyHolder))]
        public XPCollection<CopyHolder> CopyHolders3
		{
            get { return GetCollection<CopyHolder>("CopyHolders3"); }
        }
        
        [Association("CopyHolderSummaryReferencesPerson1", typeof(CopyHolderSummary))]
        public XPCollection<CopyHolderSummary> CopyHolderSummaries
		{
            get { return GetCollection<CopyHolderSummary>("CopyHolderSummaries"); }
        }
        
		[Association("DocumentNoteReferencesPerson", typeof(DocumentNote))]
        public XPCollection<DocumentNote> DocumentNotes
		{
            get { return GetCollection<DocumentNote>("DocumentNotes"); }
        }
        
        /// <summary>
        /// Two associations to Document, each name selecting a different Person reference on
        /// Document, so the same document can appear in both lists.
        /// </summary>
        [Association("DocumentReferencesPerson", typeof(Document))]
        public XPCollection<Document> Documents
		{
            get { return GetCollection<Document>("Documents"); }     
        }
        
        [Association("DocumentReferencesPerson1", typeof(Document))]
        public XPCollection<Document> Documents1
		{
            get { return GetCollection<Document>("Documents1"); }
        }
        
        /// <summary>
        /// Three associations to Revision, distinguished only by name, following the same pattern
        /// as CopyHolder.
        /// </summary>
        [Association("RevisionReferencesPerson", typeof(Revision))]
        public XPCollection<Revision> Revisions
		{
            get { return GetCollection<Revision>("Revisions"); }
        }
        
        [Association("RevisionReferencesPerson1", typeof(Revision))]
        public XPCollection<Revision> Revisions1
		{
            get { return GetCollection<Revision>("Revisions1"); }
        }
        
        [Association("RevisionReferencesPerson2", typeof(Revision))]
        public XPCollection<Revision> Revisions2
		{
            get { return GetCollection<Revision>("Revisions2"); }
        }
		
		/// <summary>
		/// Raised, owned and created requests are separate associations, so a person linked to one
		/// request in two ways appears in two of these collections.
		/// </summary>
		[Association("ChangeRequestReferencesPerson1", typeof(ChangeRequest))]
        public XPCollection<ChangeRequest> ChangeRequestsRaised
		{
            get { return GetCollection<ChangeRequest>("ChangeRequestsRaised"); }
        }
        
        [Association("ChangeRequestReferencesPerson2", typeof(ChangeRequest))]
        public XPCollection<ChangeRequest> ChangeRequestsOwned
		{
            get { return GetCollection<ChangeRequest>("ChangeRequestsOwned"); }
        }
        
        [Association("ChangeRequestReferencesPerson3", typeof(ChangeRequest))]
        public XPCollection<ChangeRequest> ChangeRequestsCreated
		{
            get { return GetCollection<ChangeRequest>("ChangeRequestsCreated"); }
        }
        
        /// <summary>
        /// The creator and the owner of a DocumentAction are separate association ends, so the same
        /// action can appear in both lists.
        /// </summary>
        [Association("DocumentActionCreatorReferencesPerson", typeof(DocumentAction))]
        public XPCollection<DocumentAction> DocumentActionCreators
		{
            get { return GetCollection<DocumentAction>("DocumentActionCreators"); }
        }
        
        [Association("DocumentActionOwnerReferencesPerson", typeof(DocumentAction))]
        public XPCollection<DocumentAction> DocumentActionOwners
		{
            get { return GetCollection<DocumentAction>("DocumentActionOwners");  }
        }
        
        /// <summary>
        /// Holds the revision check-outs tied to this person, loaded on first access like the other
        /// collections.
        /// </summary>
        [Association("DocumentRevisionCheckOutReferencesPerson", typeof(DocumentRevisionCheckOut))]
        public XPCollection<DocumentRevisionCheckOut> DocumentRevisionCheckOutPersons
		{
            get { return GetCollection<DocumentRevisionCheckOut>("DocumentRevisionCheckOutPersons"); }
        }
        
        public Person(Session session)
            : base(session)
        {
        }
	}
}
