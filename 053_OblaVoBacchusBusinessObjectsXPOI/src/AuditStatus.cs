/*
 * Lookup entity stored in table zAuditStatus; Audits is the one side of the named association and
 * lists every Audit whose reference points at this status.
 */
using DevExpress.Xpo;

using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    [Persistent("zAuditStatus")]
    public class AuditStatus : IncidentBaseObject
    {
        public AuditStatus(Session session) : base(session) { }

        [ReportBrowsable(false)]
        [Association(@"AuditReferenceszAuditStatus", typeof(Audit))]
        public XPCollection<Audit> Audits { get { return GetCollection<Audit>("Audits"); } }
    }
}
