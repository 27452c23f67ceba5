/*
 * Maps the xDocumentFolderDocument link table, one row per document-folder pairing, with
 * DocumentSummary on the document side. The key struct supplies DocumentID and DocumentFolderID
 * together as the row's identity. Its association name pairs with DocumentSummary.Folders, so each
 * summary can list its folder links.
 */
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    public struct DocumentFolderDocumentSummaryKey
    {
        [Persistent("DocumentID"), Association("DocumentSummary-DocumentFolders")]
        public DocumentSummary Document { get; set; }
        [Persistent("DocumentFolderID")]
        public DocumentFolder DocumentFolder { get; set; }
    }

    [Persistent("xDocumentFolderDocument")]
    public class DocumentFolderDocumentSummary : XPLiteObject
    {
        public DocumentFolderDocumentSummary(Session session) : base(session) { }

        [Key, Persistent]
        public DocumentFolderDocumentSummaryKey Key;

        [PersistentAlias("Key.Document")]
        public DocumentSummary Document { get { return (DocumentSummary)EvaluateAlias("Document"); } }

        [PersistentAlias("Key.DocumentFolder")]
        public DocumentFolder DocumentFolder { get { return (DocumentFolder)EvaluateAlias("DocumentFolder"); } }
    }
}
