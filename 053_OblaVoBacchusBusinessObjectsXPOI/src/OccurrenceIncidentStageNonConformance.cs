/*
 * Link row in table xOccurrenceIncidentStageNonConformance: each row pairs one
 * OccurrenceIncidentStage with one Incident held as its non-conformance.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    [Persistent("xOccurrenceIncidentStageNonConformance")]
    public class OccurrenceIncidentStageNonConformance : IncidentBaseObject
    {
        public OccurrenceIncidentStageNonConformance(Session session) : base(session) { }

        private Incident fNonConformance;
        /// <summary>
        /// Stored in column NonConformanceID rather than under the property name; the association
        /// name must match the collection on Incident.
        /// </summary>
        [ReportBrowsable(false)]
        [Persistent("NonConformanceID")]
        [Association(@"xOccurrenceIncidentStageNonConformanceReferencesIncident")]
        public Incident NonConformance
        {
            get { return fNonConformance; }
            set { SetPropertyValue("NonConformance", ref fNonConformance, value); }
        }

        private OccurrenceIncidentStage fStage;
        /// <summary>
        /// Stored in column StageID and paired by association name with a collection on
        /// OccurrenceIncidentStage.
        /// </summary>
        [Persistent("StageID")]
        [Association(@"xOccurrenceIncidentStageNonConformanceReferencesOccurrenceIncidentStage")]
        public OccurrenceIncidentStage Stage
        {
            get { return fStage; }
            set { SetPropertyValue("Stage", ref fStage, value); }
        }
    }
}
