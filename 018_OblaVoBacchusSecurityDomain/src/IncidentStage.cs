/*
 * Maps a stage of an incident. Incident is stored in IncidentID and places the stage in
 * Incident.Stages, while Actions collects the IncidentStageAction rows whose Stage points back
 * here. People and stage type are integer IDs.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    public class IncidentStage : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }

        public int CreatedByPersonID { get; set; }

        public int OwnerPersonID { get; set; }
        
        public int IncidentStageTypeID { get; set; }

        [Association()]
        public XPCollection<IncidentStageAction> Actions
        {
            get { return GetCollection<IncidentStageAction>("Actions"); }
        }

        [Association()]
        [Persistent("IncidentID")]
        public Incident Incident { get; set; }

        public IncidentStage(Session session)
            : base(session) { }

    }
}
