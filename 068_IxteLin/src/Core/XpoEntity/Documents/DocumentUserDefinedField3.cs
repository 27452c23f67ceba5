/*
 * Stores values of the third user-defined document field in table yDocumentUserDefinedField3, each
 * holding only a path string of up to 2000 characters. Documents is the collection end of the
 * association with that name on Document and is loaded on first access.
 */
using DevExpress.Xpo;
using Garnoro.BusinessObjects.Common;

namespace IxteLin.Core.XpoEntity.Documents
{
	[Persistent(@"yDocumentUserDefinedField3")]
	
	public class DocumentUserDefinedField3 : DocumentBaseObject
	{
       private string _fCalculatedPath;
		[Size(2000)]
        public string CalculatedPath
		{
            get { return _fCalculatedPath; }
            set { SetPropertyValue("CalculatedPath", ref _fCalculatedPath, value); }
        }
        [Association("DocumentReferencesyDocumentUserDefinedField3", typeof(Document))]
        public XPCollection<Document> Documents
		{
            get { return GetCollection<Document>("Documents"); }
        }
        
        public DocumentUserDefinedField3(Session session)
            : base(session)
        {
        }
    }
}
