/*
 * Maps the OccurrenceIncidentAction table. Each action belongs to one occurrence incident stage
 * through the StageID column and is listed in that stage's Actions collection. People are integer
 * IDs.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    [Persistent("OccurrenceIncidentAction")]
    public class OccurrenceIncidentStageAction : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }
        
        public int CreatedByPersonID { get; set; }
        
        public int OwnerPersonID { get; set; }

        [Association()]
        [Persistent("StageID")]
        public OccurrenceIncidentStage OccurrenceIncidentStage { get; set; }


        public OccurrenceIncidentStageAction(Session session) : base(session) { }

    }
}
