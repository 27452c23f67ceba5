/*
 * Maps the link table xIncidentAreaOfStandard, whose rows pair one incident with one area of
 * standard through a two-column composite key. Built on XPLiteObject, it has no separate object
 * ID.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    /// <summary>
    /// Composite key: IncidentID joins the incident's association, while AreaOfStandardID is a
    /// plain reference column.
    /// </summary>
    public struct IncidentAreaOfStandardKey
    {
        [Common.ReportBrowsable(false)]
        [Association("IncidentRelatedAreaOfStandardIncident"), Persistent("IncidentID")]
        public Incident Incident { get; set; }

        [Common.ReportBrowsable(false)]
        [Persistent("AreaOfStandardID")]
        public AreaOfStandard AreaOfStandard { get; set; }
    }
    [Persistent("xIncidentAreaOfStandard")]
    public class IncidentAreaOfStandard : XPLiteObject
    {
 
        /// <summary>
        /// Both members together identify a row, so each incident and area pair can be stored once.
        /// </summary>
        [Common.ReportBrowsable(false)]
        [Key,Persistent]
        public IncidentAreaOfStandardKey Key;


        public IncidentAreaOfStandard(Session session)
            : base(session)
        {
        }
        /// <summary>
        /// Read-only aliases into the key, letting queries and reports refer to Incident and
        /// AreaOfStandard directly.
        /// </summary>
        [Common.ReportBrowsable(false)]
        [PersistentAlias("Key.Incident")]
        public Incident Incident
        {
            get
            {
                return (Incident)(EvaluateAlias("Incident"));
            }
        }
        [Common.ReportBrowsable(false)]
        [PersistentAlias("Key.AreaOfStandard")]
        public AreaOfStandard AreaOfStandard
        {
            get
            {
                return (AreaOfStandard)(EvaluateAlias("AreaOfStandard"));
            }
        }
    }
}
