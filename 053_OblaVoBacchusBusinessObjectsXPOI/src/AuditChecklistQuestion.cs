/*
 * Persists an audit checklist question that refers to its checklist by raw integer ID.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    public class AuditChecklistQuestion : IncidentBaseObject
    {
        public AuditChecklistQuestion(Session session)
            : base(session)
        {

        }

        /// <summary>
        /// Mapped to column AuditChecklistID as a number, so no AuditChecklist object is loaded or
        /// checked.
        /// </summary>
        [Persistent("AuditChecklistID")]
        public int AuditChecklist
        {
            get;
            set;
        }
    }
}
