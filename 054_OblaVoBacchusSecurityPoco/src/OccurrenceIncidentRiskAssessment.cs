/*
 * Holds a risk assessment's ID with its creator and owner person IDs.
 */
namespace OblaVo.Bacchus.Security.Poco
{
    public class OccurrenceIncidentRiskAssessment : SecurityPoco, ISecurableRecord
    {
        public int CreatedByPersonID { get; set; }
        public int OwnerPersonID { get; set; }
    }
}
