using System;
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    /// <summary>
    /// A reviewer's action under a document review (the review's Actions); its fields are the ones
    /// the document search and the reviewer role read.
    /// </summary>
    public class DocumentReviewAction : DocumentBaseObject
    {
        public DocumentReviewAction(Session session) : base(session) { }

        private DocumentReview _fReview;
        /// <summary>
        /// The association name has to match the one on DocumentReview.Actions. The reference is
        /// stored in the ReviewID column.
        /// </summary>
        [Association("DocumentReview-Actions"), Persistent("ReviewID")]
        public DocumentReview Review
        {
            get { return _fReview; }
            set { SetPropertyValue("Review", ref _fReview, value); }
        }

        private Person _fReviewerPerson;
        /// <summary>
        /// This is a plain reference with no association, so Person has no collection of these
        /// actions.
        /// </summary>
        [Persistent("ReviewerPersonID")]
        public Person ReviewerPerson
        {
            get { return _fReviewerPerson; }
            set { SetPropertyValue("ReviewerPerson", ref _fReviewerPerson, value); }
        }

        private string _fActionRequired;
        /// <summary>
        /// With unlimited size the text is stored in an unbounded column instead of the default
        /// length.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string ActionRequired
        {
            get { return _fActionRequired; }
            set { SetPropertyValue("ActionRequired", ref _fActionRequired, value); }
        }

        private string _fComment;
        [Size(SizeAttribute.Unlimited)]
        public string Comment
        {
            get { return _fComment; }
            set { SetPropertyValue("Comment", ref _fComment, value); }
        }

        /// <summary>
        /// Nullable, so no date is stored until a value is set.
        /// </summary>
        private DateTime? _fReviewedDate;
        public DateTime? ReviewedDate
        {
            get { return _fReviewedDate; }
            set { SetPropertyValue("ReviewedDate", ref _fReviewedDate, value); }
        }

        private DateTime? _fTargetDate;
        public DateTime? TargetDate
        {
            get { return _fTargetDate; }
            set { SetPropertyValue("TargetDate", ref _fTargetDate, value); }
        }
    }
}
