/*
 * Stores named outcomes in table zDocumentReviewOutcome. DocumentReviews is the other end of
 * DocumentReview.Outcome: XPO matches the two by association name and fills the collection on
 * first access with the reviews whose OutcomeID points at this row.
 */
using DevExpress.Xpo;
using Garnoro.BusinessObjects.Common;

namespace IxteLin.Core.XpoEntity.Documents
{
	[Persistent(@"zDocumentReviewOutcome")]

	public class DocumentReviewOutcome : DocumentBaseObject
	{
        private string fName;
		[Size(200)]
        public string Name
		{
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }
        
		[Association("DocumentReviewReferenceszDocumentReviewOutcome", typeof(DocumentReview))]
        public XPCollection<DocumentReview> DocumentReviews
		{
            get { return GetCollection<DocumentReview>("DocumentReviews"); }
        }
        
        public DocumentReviewOutcome(Session session)
            : base(session)
        {
        }
	}
}
