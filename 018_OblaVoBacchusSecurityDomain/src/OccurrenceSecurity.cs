/*
 * Maps OccurrenceSecurityCalculation rows keyed by a composite of person ID and occurrence ID. As
 * in the other security calculation tables, the occurrence ID is read from the RecordID column.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    [Persistent("OccurrenceSecurityCalculation")]
    public class OccurrenceSecurity : XPLiteObject
    {
        [Key()]
        [Persistent]
        public OccurrenceSecurityKey Key { get; set; }

        public OccurrenceSecurity(Session session) : base(session) { }

    }

    public struct OccurrenceSecurityKey
    {
        [Persistent("PersonID")]
        public int PersonID { get; set; }

        [Persistent("RecordID")]
        public int OccurrenceID { get; set; }
    }
}
