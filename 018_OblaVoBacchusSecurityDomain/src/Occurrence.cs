/*
 * Maps an occurrence report with only scalar columns. The incident, report type and people are
 * held as integer IDs, and the class takes part in no association.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    public class Occurrence : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }
        
        public int ReportTypeID { get; set; }

        public int IncidentID { get; set; }
        
        public bool IsRejected { get; set; }
        
        public int ReportedByPersonID { get; set; }
        
        public int RecordedByPersonID { get; set; }

        public Occurrence(Session session)
            : base(session) { }

    }
}
