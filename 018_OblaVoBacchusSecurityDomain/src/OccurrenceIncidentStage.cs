/*
 * Maps a stage of an occurrence incident. The IncidentID column links it to its OccurrenceIncident
 * and to the Stages collection there, and Actions holds the stage actions whose StageID points
 * back here.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    public class OccurrenceIncidentStage : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }
        
        public int CreatedByPersonID { get; set; }
        
        public int OwnerPersonID { get; set; }

        [Association()]
        [Persistent("IncidentID")]
        public OccurrenceIncident OccurrenceIncident { get; set; }

        [Association()]
        public XPCollection<OccurrenceIncidentStageAction> Actions
        {
            get { return GetCollection<OccurrenceIncidentStageAction>("Actions"); }
        }


        public OccurrenceIncidentStage(Session session) : base(session) { }

    }
}
