/*
 * Maps IncidentSecurityCalculation rows keyed by a composite of person ID and incident ID. This is
 * the same shape as the document and occurrence security tables.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    [Persistent("IncidentSecurityCalculation")]
    public class IncidentSecurity : XPLiteObject
    {
        [Key()]
        [Persistent]
        public IncidentSecurityKey Key { get; set; }

        public IncidentSecurity(Session session)
            : base(session) { }
    }

    public struct IncidentSecurityKey
    {
        [Persistent("PersonID")]
        public int PersonID { get; set; }
        /// <summary>
        /// The incident ID is read from the RecordID column.
        /// </summary>
        [Persistent("RecordID")]
        public int IncidentID { get; set; }
    }
}
