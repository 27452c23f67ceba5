/*
 * Persists a named review outcome in table zDocumentReviewOutcome; DocumentReviews is this
 * outcome's side of a named association and lists the DocumentReview objects that point at it.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    [Persistent("zDocumentReviewOutcome")]
    public class DocumentReviewOutcome : DocumentBaseObject
	{
		private string fName;

		public DocumentReviewOutcome(Session session) : base(session) { }

		[Size(200)]
		public string Name
		{
			get { return fName; }
			set
			{
				SetPropertyValue("Name", ref fName, value);
			}
		}

		[Association("DocumentReviewReferenceszDocumentReviewOutcome", typeof(DocumentReview))]
		[ReportBrowsable(false)]
		public XPCollection<DocumentReview> DocumentReviews
		{
			get { return GetCollection<DocumentReview>("DocumentReviews"); }
		}
	}
}
