/*
 * Maps a review of a document. Document, stored in DocumentID, places the review in
 * Document.Reviews, and ReviewActions gathers the DocumentReviewAction rows whose Review points
 * back here.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    public class DocumentReview : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }
        
        public int CreatedByPersonID { get; set; }
        
        public int ReviewedByPersonID { get; set; }

        [Association]
        [Persistent("DocumentID")]
        public Document Document { get; set; }

        [Association()]
        public XPCollection<DocumentReviewAction> ReviewActions
        {
            get { return GetCollection<DocumentReviewAction>("ReviewActions"); }
        }

        public DocumentReview(Session session)
            : base(session) { }

    }
}
