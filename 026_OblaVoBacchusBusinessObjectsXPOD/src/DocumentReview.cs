/*
 * Records one review of a document: its outcome, comment, reviewer, creator, dates and a free-text
 * revision reference, plus the follow-up actions the review owns. Stored references link to
 * Document, Outcome and two Person objects. The name and date properties marked PersistentAlias
 * are computed from those stored values rather than kept in columns. Because the actions
 * collection is aggregated, deleting a review through XPO also deletes its actions.
 */
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;


namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public class DocumentReview : DocumentBaseObject
    {
        public DocumentReview(Session session) : base(session) { }

        private Document _fDocument;
        /// <summary>
        /// Document holds the opposite collection under this association name. The value is stored
        /// as DocumentID and hidden from reports.
        /// </summary>
        [Association("DocumentReviewReferencesDocument")]
        [ReportBrowsable(false)]
        [Persistent("DocumentID")]
        public Document Document
        {
            get
            {
                return _fDocument;
            }
            set
            {
                SetPropertyValue<Document>("Document", ref _fDocument, value);
            }
        }

        private string fComment;
        /// <summary>
        /// Size -1 removes XPO's default length limit, so the comment is stored as unlimited text.
        /// </summary>
        [Size(-1)]
        public string Comment
        {
            get
            {
                return fComment;
            }
            set
            {
                SetPropertyValue<string>("Comment", ref fComment, value);
            }
        }

        private DocumentReviewOutcome fOutcome;
        [Association("DocumentReviewReferenceszDocumentReviewOutcome")]
        [Persistent("OutcomeID")]
        public DocumentReviewOutcome Outcome
        {
            get
            {
                return fOutcome;
            }
            set
            {
                SetPropertyValue<DocumentReviewOutcome>("Outcome", ref fOutcome, value);
            }
        }

        /// <summary>
        /// Reads as null when no outcome is chosen.
        /// </summary>
        [PersistentAlias("Iif(Outcome is null, null, Outcome.Name)")]
        public string OutcomeName
        {
            get
            {
                return (string)EvaluateAlias("OutcomeName");
            }
        }

        private Person fReviewedByPerson;
        /// <summary>
        /// Unlike Document and Outcome, this reference has no association, so Person gets no
        /// collection of reviews. It is stored as ReviewedByPersonID.
        /// </summary>
        [Persistent("ReviewedByPersonID")]
        public Person ReviewedByPerson
        {
            get
            {
                return fReviewedByPerson;
            }
            set
            {
                SetPropertyValue<Person>("ReviewedByPerson", ref fReviewedByPerson, value);
            }
        }

        [PersistentAlias("Iif(ReviewedByPerson is null, null, ReviewedByPerson.FullName)")]
        public string ReviewedByPersonName
        {
            get
            {
                return (string)EvaluateAlias("ReviewedByPersonName");
            }
        }

        private DateTime? fReviewedDate;
        [ReportDateTimeAsString()]
        public DateTime? ReviewedDate
        {
            get
            {
                return fReviewedDate;
            }
            set
            {
                SetPropertyValue<DateTime?>("ReviewedDate", ref fReviewedDate, value);
            }
        }

        [PersistentAlias("ReviewedDate")]
        public DateTime? ReviewedDateTime
        {
            get
            {
                return (DateTime?)EvaluateAlias("ReviewedDateTime");
            }
        }

        private Person fCreatedByPerson;
        [Persistent("CreatedByPersonID")]
        public Person CreatedByPerson
        {
            get
            {
                return fCreatedByPerson;
            }
            set
            {
                SetPropertyValue<Person>("CreatedByPerson", ref fCreatedByPerson, value);
            }
        }

        [PersistentAlias("Iif(CreatedByPerson is null, null, CreatedByPerson.FullName)")]
        public string CreatedByPersonName
        {
            get
            {
                return (string)EvaluateAlias("CreatedByPersonName");
            }
        }

        private DateTime? fDateCreated;
        [Persistent("DateCreated")]
        public DateTime? DateCreated
        {
            get
            {
                return fDateCreated;
            }
            set
            {
                SetPropertyValue<DateTime?>("DateCreated", ref fDateCreated, value);
            }
        }

        /// <summary>
        /// Alias of DateCreated, read through EvaluateAlias and usable in criteria without a second
        /// column.
        /// </summary>
        [PersistentAlias("DateCreated")]
        public DateTime? CreatedDateTime
        {
            get
            {
                return (DateTime?)EvaluateAlias("CreatedDateTime");
            }
        }

        private DateTime? fTargetDateTime;
        /// <summary>
        /// The property and column names differ: code and criteria use TargetDateTime, while the
        /// table column is TargetDate.
        /// </summary>
        [Persistent("TargetDate")]
        public DateTime? TargetDateTime
        {
            get
            {
                return fTargetDateTime;
            }
            set
            {
                SetPropertyValue<DateTime?>("TargetDateTime", ref fTargetDateTime, value);
            }
        }


        private string fRevisionReference;
        [Size(200)]
        public string RevisionReference
        {
            get
            {
                return fRevisionReference;
            }
            set
            {
                SetPropertyValue<string>("RevisionReference", ref fRevisionReference, value);
            }
        }

        /// <summary>
        /// The review's display name is just its revision reference, which may be null or empty.
        /// </summary>
        [PersistentAlias("RevisionReference")]
        public string FriendlyName
        {
            get
            {
                return (string)EvaluateAlias("FriendlyName");
            }
        }

        #region Mappings
        /// <summary>
        /// Aggregated makes the actions part of the review: XPO deletes them with it and saves them
        /// along with it. DocumentReviewAction must declare its side as "DocumentReview-Actions".
        /// </summary>
        [Association("DocumentReview-Actions")]
        [Aggregated()]
        public XPCollection<DocumentReviewAction> Actions
        {
            get
            {
                return GetCollection<DocumentReviewAction>("Actions");
            }
        }


        #endregion
    }
}
