/*
 * Maps a document review into its contract, taking ids from creator and document objects that must
 * be present. Target and created times pass straight through, while the reviewed time is copied
 * only when present.
 */
using IxteLin.Contracts.Data;

namespace IxteLin.Core.XpoEntityTranslators
{
    public class DocumentReviewTranslator
    {
        public static DocumentReview ObjectToContract(XpoEntity.Documents.DocumentReview xpoReview)
        {
            DocumentReview contract = new DocumentReview
            {
                Comment = xpoReview.Comment,
                CreatedByPersonID = xpoReview.CreatedByPerson.ID,
				DateCreatedTime = xpoReview.CreatedDateTime,
                DocumentID = xpoReview.Document.ID,
                FriendlyName = xpoReview.FriendlyName,
                ID = xpoReview.ID,
                OutcomeID = xpoReview.OutcomeID,
                OutcomeName = xpoReview.OutcomeName,
                ReviewedByPersonID = xpoReview.ReviewedByPersonID,
                ReviewedByPersonName = xpoReview.ReviewedByPersonName,
                ReviewedDate = xpoReview.ReviewedDate,
                RevisionReference = xpoReview.RevisionReference,
                TargetDateTime = xpoReview.TargetDateTime
            };

            // A review not yet carried out leaves ReviewedDateTime at the contract's starting
            // value.
            if (xpoReview.ReviewedDateTime != null)
            {
                contract.ReviewedDateTime = xpoReview.ReviewedDateTime.Value;
            }

            return contract;
        }
    }
}
