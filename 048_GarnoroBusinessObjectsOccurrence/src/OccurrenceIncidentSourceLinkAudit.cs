/*
 * XPO lite mapping of the Audit table, which GetSourceTitleFunction loads by integer key to read a
 * source's title.
 */
using DevExpress.Xpo;

namespace Garnoro.BusinessObjects.OccurrencesCommon
{
    [Persistent("Audit")]
    public class OccurrenceIncidentSourceLinkAudit : XPLiteObject
    {
        public OccurrenceIncidentSourceLinkAudit(Session session) : base(session)
        {
        }

        [Key]
        public int ID { get; set; }
        public string Title { get; set; } 
    }
}
