/*
 * Holds a review action's creator and reviewer person IDs.
 */
namespace OblaVo.Bacchus.Security.Poco
{
    public class DocumentReviewAction : SecurityPoco, ISecurableRecord
    {
        public int CreatedByPersonID { get; set; }
        public int ReviewerPersonID { get; set; }
    }

}
