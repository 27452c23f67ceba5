/*
 * Maps a persisted document review onto the DocumentReview contract, using aliases because both
 * types share a name. A missing creator, outcome or reviewer becomes -1. The reviewed date goes
 * out as a string and, only when set, as a DateTime, while the created and target times are copied
 * unchanged.
 */
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.Xpo.Common;
using IxteLin.Contracts.Data;
using IxteLin.Core.EntityTranslators;
using XpoDocumentReview = OblaVo.Bacchus.BusinessObjects.XPO.Documents.DocumentReview;
using DocumentReview = IxteLin.Contracts.Data.DocumentReview;

namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators
{
    public class DocumentReviewTranslator
    {
        public static DocumentReview ObjectToContract(XpoDocumentReview review)
        {
            // Document must be present for its ID. CreatedDateTime lands in the contract property
            // named DateCreatedTime.
            var contract = new DocumentReview
                {
                    Comment = review.Comment,
                    CreatedByPersonID = review.CreatedByPerson != null ? review.CreatedByPerson.ID : -1,
                    DateCreatedTime = review.CreatedDateTime,
                    DocumentID = review.Document.ID,
                    FriendlyName = review.FriendlyName,
                    ID = review.ID,
                    OutcomeID = (review.Outcome != null ? review.Outcome.ID : -1),
                    OutcomeName = review.OutcomeName,
                    ReviewedByPersonID =
                        (review.ReviewedByPerson != null ? review.ReviewedByPerson.ID : -1),
                    ReviewedByPersonName = review.ReviewedByPersonName,
                    ReviewedDate = review.ReviewedDate.ToSmartDateCompatibleString(),
                    RevisionReference = review.RevisionReference,
                    TargetDateTime = review.TargetDateTime
                };
            // The guard stops a null reviewed time from being read through Value, which would
            // throw.
            if (review.ReviewedDateTime.HasValue)
            {
                contract.ReviewedDateTime = review.ReviewedDateTime.Value;
            }
            return contract;
        }
    }
}
