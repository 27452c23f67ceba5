/*
 * Maps a note on an incident. The Incident reference is stored in IncidentID and is the reverse
 * side of Incident.Notes.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    public class IncidentNote : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }

        public int CreatedByPersonID { get; set; }

        [Association()]
        [Persistent("IncidentID")]
        public Incident Incident { get; set; }


        public IncidentNote(Session session)
            : base(session) { }
    }
}
