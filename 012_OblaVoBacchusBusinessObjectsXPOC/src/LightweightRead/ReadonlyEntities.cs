/*
 * Declares four XPO classes bound to the existing Incident, OccurrenceIncident, Occurrence and
 * Revision tables. None adds properties; each has only a session constructor plus whatever
 * BaseObject supplies.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.LightweightRead
{
    [PersistentAttribute("Incident")]
    public class IncidentRead : BaseObject
    {
        public IncidentRead(Session session) : base(session) { }
    }

    [PersistentAttribute("OccurrenceIncident")]
    public class OccurrenceIncidentRead : BaseObject
    {
        public OccurrenceIncidentRead(Session session) : base(session) { }
    }

    [PersistentAttribute("Occurrence")]
    public class OccurrenceRead : BaseObject
    {
        public OccurrenceRead(Session session) : base(session) { }
    }

    [PersistentAttribute("Revision")]
    public class RevisionRead : BaseObject
    {
        public RevisionRead(Session session) : base(session) { }
    }
}
