/*
 * Records one review of a Document: who created it and who performed it, its comment and outcome,
 * its creation, target and review dates, and a revision reference. Stored references are set
 * through SetPropertyValue. The PersistentAlias properties turn those references into flat values
 * (ids, names and a formatted date) that are computed when read and can also be used in XPO
 * criteria.
 */
using System;
using DevExpress.Xpo;
using Garnoro.BusinessObjects.Common;

namespace IxteLin.Core.XpoEntity.Documents
{
	public class DocumentReview : DocumentBaseObject
	{
        private Document _fDocument;
		/// <summary>
		/// The foreign key is stored in the DocumentID column, and the association name ties this
		/// reference to the collection of reviews on the Document side.
		/// </summary>
		[Persistent(@"DocumentID"), Association("DocumentReviewReferencesDocument")]
        public Document Document
		{
            get { return _fDocument; }
            set { SetPropertyValue("Document", ref _fDocument, value); }
        }
        
        private string fComment;
		/// <summary>
		/// The column has no length limit, so long comments are not cut off by a column size.
		/// </summary>
		[Size(SizeAttribute.Unlimited)]
        public string Comment
		{
            get { return fComment; }
            set { SetPropertyValue("Comment", ref fComment, value); }
        }
        
        private DocumentReviewOutcome fOutcome;
		[Persistent(@"OutcomeID"), Association("DocumentReviewReferenceszDocumentReviewOutcome")]
        public DocumentReviewOutcome Outcome
		{
            get { return fOutcome; }
            set { SetPropertyValue("Outcome", ref fOutcome, value); }
        }
        
        /// <summary>
        /// Returns -1 when no Outcome is linked, so the int cast never receives null; an outcome
        /// with ID 3 gives 3.
        /// </summary>
        [PersistentAlias("Iif(Outcome is null, -1, Outcome.ID)")]
        public int OutcomeID
		{
            get { return ((int)(EvaluateAlias("OutcomeID"))); }
        }
        
        [PersistentAlias("Iif(Outcome is null, null, Outcome.Name)")]
        public string OutcomeName
		{
            get { return ((string)(EvaluateAlias("OutcomeName"))); }
        }
        
        private Person fCreatedByPerson;
		/// <summary>
		/// Stored in the CreatedByPersonID column; CreatedByPersonName below reads FullName through
		/// this reference.
		/// </summary>
		[Persistent(@"CreatedByPersonID")]
        public Person CreatedByPerson
		{
            get { return fCreatedByPerson; }
            set { SetPropertyValue("CreatedByPerson", ref fCreatedByPerson, value); }
        }
        
        [PersistentAlias("Iif(CreatedByPerson is null, null, CreatedByPerson.FullName)")]
        public string CreatedByPersonName
		{
            get { return ((string)(EvaluateAlias("CreatedByPersonName"))); }
        }
        
        private Person fReviewedByPerson;
		[Persistent(@"ReviewedByPersonID")]
        public Person ReviewedByPerson
		{
            get { return fReviewedByPerson; }
            set { SetPropertyValue("ReviewedByPerson", ref fReviewedByPerson, value); }
        }
        
        /// <summary>
        /// Follows the same convention as OutcomeID: -1 means no reviewer is set.
        /// </summary>
        [PersistentAlias("Iif(ReviewedByPerson is null, -1, ReviewedByPerson.ID)")]
        public int ReviewedByPersonID
		{
            get { return ((int)(EvaluateAlias("ReviewedByPersonID"))); }
        }
        
        [PersistentAlias("Iif(ReviewedByPerson is null, null, ReviewedByPerson.FullName)")]
        public string ReviewedByPersonName
		{
            get { return ((string)(EvaluateAlias("ReviewedByPersonName"))); }
        }
        
        /// <summary>
        /// This text comes from the SmartDate criteria function applied to ReviewedDateTime. The
        /// column named ReviewedDate holds ReviewedDateTime, not this property.
        /// </summary>
        [PersistentAlias("SmartDate(ReviewedDateTime)")]
        public string ReviewedDate
		{
            get { return ((string)(EvaluateAlias("ReviewedDate"))); }
        }
        
        private DateTime? fReviewedDateTime;
		[Persistent(@"ReviewedDate")]
        public DateTime? ReviewedDateTime
		{
            get { return fReviewedDateTime; }
            set { SetPropertyValue("ReviewedDateTime", ref fReviewedDateTime, value); }
        }
        
        private DateTime? fCreatedDateTime;
		[Persistent(@"DateCreated")]
        public DateTime? CreatedDateTime
		{
            get { return fCreatedDateTime; }
            set { SetPropertyValue("CreatedDateTime", ref fCreatedDateTime, value); }
        }
        
        private DateTime? fTargetDateTime;
		/// <summary>
		/// Stored in the TargetDate column; the value is null when no target date is set.
		/// </summary>
		[Persistent(@"TargetDate")]
        public DateTime? TargetDateTime
		{
            get { return fTargetDateTime; }
            set { SetPropertyValue("TargetDateTime", ref fTargetDateTime, value); }
        }
        
        private string fRevisionReference;
		[Size(200)]
        public string RevisionReference
		{
            get { return fRevisionReference; }
            set { SetPropertyValue("RevisionReference", ref fRevisionReference, value); }
        }
        
        /// <summary>
        /// A read-only second name for RevisionReference that returns exactly its value.
        /// </summary>
        [PersistentAlias("RevisionReference")]
        public string FriendlyName
		{
            get { return ((string)(EvaluateAlias("FriendlyName"))); }
        }
        
        public DocumentReview(Session session)
            : base(session)
        {
        }
	}
}
