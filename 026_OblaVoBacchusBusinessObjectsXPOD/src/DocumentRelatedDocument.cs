/*
 * Links one Document to another in table xDocumentRelatedDocument through a two-part key, so each
 * pair of DocumentID and RelatedDocumentID identifies exactly one row.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public struct DocumentRelatedDocumentKey
    {
        [Association("DocumentRelatedDocuments"), Persistent(@"DocumentID")]
        public Document Document { get; set; }

        [Persistent(@"RelatedDocumentID")]
        public Document RelatedDocument { get; set; }
    }

    [Persistent(@"xDocumentRelatedDocument")]
    public class DocumentRelatedDocument : XPLiteObject
    {
        /// <summary>
        /// This struct is the whole key. The two alias properties below only read from it and
        /// cannot be assigned, so the pair of documents is set through Key.
        /// </summary>
        [Key, Persistent]
        public DocumentRelatedDocumentKey Key;

        #region Persistent Properties

        [PersistentAlias("Key.Document")]
        public Document Document
        {
            get { return ((Document)EvaluateAlias("Document")); }
        }
        [PersistentAlias("Key.RelatedDocument")]
        public Document RelatedDocument
        {
            get { return ((Document)EvaluateAlias("RelatedDocument")); }
        }
        #endregion Persistent Properties
        
        public DocumentRelatedDocument(Session session)
            : base(session)
        {
        }
	}
}
