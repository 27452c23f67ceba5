/*
 * Stores values of the fourth user-defined document field in table yDocumentUserDefinedField4,
 * each holding only a path string of up to 2000 characters. Documents is the collection end of the
 * same-named association on Document and is loaded on first access.
 */
using DevExpress.Xpo;
using Garnoro.BusinessObjects.Common;

namespace IxteLin.Core.XpoEntity.Documents
{
	[Persistent(@"yDocumentUserDefinedField4")]
	
	public class DocumentUserDefinedField4 : DocumentBaseObject
	{
		private string _fCalculatedPath;
		[Size(2000)]
        public string CalculatedPath
		{
            get { return _fCalculatedPath; }
            set { SetPropertyValue("CalculatedPath", ref _fCalculatedPath, value); }
        }
        [Association("DocumentReferencesyDocumentUserDefinedField4", typeof(Document))]
        public XPCollection<Document> Documents
		{
            get { return GetCollection<Document>("Documents"); }
        }
        
        public DocumentUserDefinedField4(Session session)
            : base(session)
        {
        }
	}
}
