/*
 * Holds a review's creator and reviewer person IDs plus its review actions.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.Poco
{
    public class DocumentReview : SecurityPoco, ISecurableRecord
    {
        public int CreatedByPersonID { get; set; }
        public int ReviewedByPersonID { get; set; }

        /// <summary>
        /// Public field with no initializer, so it is null until assigned.
        /// </summary>
        public List<DocumentReviewAction> ReviewActions;
    }
}
