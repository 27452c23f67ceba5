/*
 * Maps a note on an occurrence incident, linked through the OccurrenceIncidentID column and listed
 * in OccurrenceIncident.Notes.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    public class OccurrenceIncidentNote : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }
        
        public int CreatedByPersonID { get; set; }

        [Association()]
        [Persistent("OccurrenceIncidentID")]
        public OccurrenceIncident OccurrenceIncident { get; set; }

        public OccurrenceIncidentNote(Session session) : base(session) { }

    }
}
