/*
 * Maps an action under an incident stage. Stage is stored in IncidentStageID and is the reverse
 * side of IncidentStage.Actions.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    public class IncidentStageAction : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }

        public int CreatedByPersonID { get; set; }

        public int OwnerPersonID { get; set; }

        [Association()]
        [Persistent("IncidentStageID")]
        public IncidentStage Stage { get; set; }


        public IncidentStageAction(Session session) : base(session) { }

    }
}
