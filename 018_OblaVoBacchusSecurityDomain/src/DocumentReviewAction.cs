/*
 * Maps an action taken under a document review. Review is stored in ReviewID and is the reverse
 * side of DocumentReview.ReviewActions.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    public class DocumentReviewAction : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }
        
        public int CreatedByPersonID { get; set; }
        
        public int ReviewerPersonID { get; set; }

        [Persistent("ReviewID")]
        [Association()]
        public DocumentReview Review { get; set; }

        public DocumentReviewAction(Session session) : base(session) { }

    }
}
