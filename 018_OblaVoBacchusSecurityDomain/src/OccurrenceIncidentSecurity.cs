/*
 * Maps OccurrenceIncidentSecurityCalculation rows, keyed by the person and record pair declared
 * with OccurrenceIncident.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    [Persistent("OccurrenceIncidentSecurityCalculation")]
    public class OccurrenceIncidentSecurity : XPLiteObject
    {
        [Key()]
        [Persistent]
        public OccurrenceIncidentSecurityKey Key { get; set; }

        public OccurrenceIncidentSecurity(Session session) : base(session) { }
    }
}
