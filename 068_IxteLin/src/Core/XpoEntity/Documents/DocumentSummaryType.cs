/*
 * Maps the yDocumentType lookup table: a type Name of up to 200 characters and the DocumentSummary
 * rows that point at it. DocumentSummary.DocumentTypeDescription reads this Name through its
 * DocumentType reference.
 */
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    [Persistent("yDocumentType")]
    public class DocumentSummaryType : DocumentBaseObject
    {
        public DocumentSummaryType(Session session) : base(session) { }

        private string _fName;
        [Size(200)]
        public string Name
        {
            get { return _fName; }
            set { SetPropertyValue<string>("Name", ref _fName, value); }
        }

        [Association("DocumentSummaryReferencesyDocumentSummaryType", typeof(DocumentSummary))]
        public XPCollection<DocumentSummary> Documents { get { return GetCollection<DocumentSummary>("Documents"); } }
    }
}
