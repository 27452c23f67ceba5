using OblaVo.Bacchus.BusinessObjects.Documents;
using IxteLin.Core.Utils;
using Contract = IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    /// <summary>
    /// Maps a document review to its contract; unset dates (MinValue) become null.
    /// </summary>
    public class DocumentReviewTranslator
    {
        /// <summary>
        /// bo must not be null. Only DateCreatedTime and TargetDateTime go through the nullable
        /// conversion. ReviewedDate and ReviewedDateTime are copied unchanged, so an unset value of
        /// theirs reaches the contract as is.
        /// </summary>
        public static Contract.DocumentReview ObjectToContract(DocumentReview bo)
        {
            return new Contract.DocumentReview
            {
                Comment = bo.Comment,
                CreatedByPersonID = bo.CreatedByPersonID,
                DateCreatedTime = bo.DateCreatedTime.DateTimeToNullableDateTime(),
                DocumentID = bo.DocumentID,
                FriendlyName = bo.FriendlyName,
                ID = bo.ID,
                OutcomeID = bo.OutcomeID,
                OutcomeName = bo.OutcomeName,
                ReviewedByPersonID = bo.ReviewedByPersonID,
                ReviewedByPersonName = bo.ReviewedByPersonName,
                ReviewedDate = bo.ReviewedDate,
                ReviewedDateTime = bo.ReviewedDateTime,
                RevisionReference = bo.RevisionReference,
                TargetDateTime = bo.TargetDateTime.DateTimeToNullableDateTime()
            };
        }
    }
}
