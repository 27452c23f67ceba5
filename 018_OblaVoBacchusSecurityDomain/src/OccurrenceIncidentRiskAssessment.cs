/*
 * Maps a risk assessment on an occurrence incident. The link is stored in a column named
 * IncidentID rather than OccurrenceIncidentID, and fills OccurrenceIncident.RiskAssessments.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    public class OccurrenceIncidentRiskAssessment : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }
        
        public int CreatedByPersonID { get; set; }
        
        public int OwnerPersonID { get; set; }

        [Association()]
        [Persistent("IncidentID")]
        public OccurrenceIncident OccurrenceIncident { get; set; }

        public OccurrenceIncidentRiskAssessment(Session session) : base(session) { }

    }
}
