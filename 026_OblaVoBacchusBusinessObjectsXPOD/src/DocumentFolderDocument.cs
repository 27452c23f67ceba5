/*
 * Maps one row of the xDocumentFolderDocument link table, pairing a Document with a
 * DocumentFolder. The DocumentFolderDocumentKey struct is the row's only identity, and its two
 * members map to the DocumentID and DocumentFolderID columns. The read-only Document and
 * DocumentFolder properties expose those two parts through aliases.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public struct DocumentFolderDocumentKey
    {
        [Persistent("DocumentID"), Association("Document-DocumentFolders")]
        public Document Document { get; set; }
        [Persistent("DocumentFolderID")]
        public DocumentFolder DocumentFolder { get; set; }
    }

    [Persistent("xDocumentFolderDocument")]
    public class DocumentFolderDocument : XPLiteObject
    {
        public DocumentFolderDocument(Session session) : base(session) { }

        [Key, Persistent]
        public DocumentFolderDocumentKey Key;

        [PersistentAlias("Key.Document")]
        public Document Document { get { return (Document)EvaluateAlias("Document"); } }

        [PersistentAlias("Key.DocumentFolder")]
        public DocumentFolder DocumentFolder { get { return (DocumentFolder)EvaluateAlias("DocumentFolder"); } }
    }
}
