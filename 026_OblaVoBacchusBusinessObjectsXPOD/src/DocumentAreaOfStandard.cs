/*
 * Maps the link table xDocumentAreaOfStandard, pairing a Document with an AreaOfStandard under a
 * composite key made of both references.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public struct DocumentAreaOfStandardKey
    {
        [Association("DocumentRelatedAreaOfStandardDocuments"), Persistent("DocumentID")]
        public Document Document { get; set; }
        
        [Persistent("AreaOfStandardID")]
        public AreaOfStandard AreaOfStandard { get; set; }
    }

    [Persistent("xDocumentAreaOfStandard")]
    public class DocumentAreaOfStandard : XPLiteObject
    {
        /// <summary>
        /// The struct's two members become the DocumentID and AreaOfStandardID key columns, so
        /// together they identify one link row.
        /// </summary>
        [Key, Persistent]
        public DocumentAreaOfStandardKey Key;

        public DocumentAreaOfStandard(Session session) : base(session) { }

        /// <summary>
        /// This property and the next are read-only shortcuts that XPO evaluates from the key, so
        /// criteria can name Document instead of Key.Document.
        /// </summary>
        [PersistentAlias("Key.Document")]
        public Document Document
        {
            get
            {
                return (Document)(EvaluateAlias("Document"));
            }
        }

        [PersistentAlias("Key.AreaOfStandard")]
        public AreaOfStandard AreaOfStandard
        {
            get
            {
                return (AreaOfStandard)(EvaluateAlias("AreaOfStandard"));
            }
        }
    }
}
