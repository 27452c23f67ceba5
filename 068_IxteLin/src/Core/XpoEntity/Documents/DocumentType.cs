/*
 * Stores a document type in table yDocumentType, with a name, a path string of up to 2000
 * characters and an optional approval template. Documents is the collection end of an association
 * whose reference end is declared on Document; XPO matches the two by the shared association name.
 */
using DevExpress.Xpo;
using Garnoro.BusinessObjects.Common;

namespace IxteLin.Core.XpoEntity.Documents
{
	[Persistent(@"yDocumentType")]
	public class DocumentType : DocumentBaseObject
	{
       private string _fCalculatedPath;
		[Size(2000)]
        public string CalculatedPath
		{
            get { return _fCalculatedPath; }
            set { SetPropertyValue("CalculatedPath", ref _fCalculatedPath, value); }
        }
        
        private string _fName;
		[Size(200)]
        public string Name
		{
            get { return _fName; }
            set { SetPropertyValue("Name", ref _fName, value); }
        }
        
        private ApprovalTemplate _fApprovalTemplate;
		/// <summary>
		/// Stored in the ApprovalTemplateID column; the matching collection on ApprovalTemplate
		/// must use exactly the same association name.
		/// </summary>
		[Association("DocumentTypesyDocumentType"), Persistent(@"ApprovalTemplateID")]
        public ApprovalTemplate ApprovalTemplate
		{
            get { return _fApprovalTemplate; }
            set { SetPropertyValue("ApprovalTemplate", ref _fApprovalTemplate, value); }
        }
        
		[Association("DocumentReferencesyDocumentType", typeof(Document))]
        public XPCollection<Document> Documents
		{
            get { return GetCollection<Document>("Documents"); }
        }
        
        public DocumentType(Session session)
            : base(session)
        {
        }
	}
}
