/*
 * Maps an occurrence incident that owns its notes, risk assessments and stages, each paired with
 * an OccurrenceIncident reference on the child class. People, report type and department are
 * integer IDs. The file also declares OccurrenceIncidentSecurityKey, the composite key used by
 * OccurrenceIncidentSecurity.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    public class OccurrenceIncident : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }
        
        public int ReportTypeID { get; set; }
        
        public int DepartmentID { get; set; }
        
        public int CreatedByPersonID { get; set; }
        
        public int OwnerPersonID { get; set; }

        [Association()]
        public XPCollection<OccurrenceIncidentNote> Notes
        {
            get { return GetCollection<OccurrenceIncidentNote>("Notes"); }
        }

        [Association()]
        public XPCollection<OccurrenceIncidentRiskAssessment> RiskAssessments
        {
            get { return GetCollection<OccurrenceIncidentRiskAssessment>("RiskAssessments"); }
        }

        [Association()]
        public XPCollection<OccurrenceIncidentStage> Stages
        {
            get { return GetCollection<OccurrenceIncidentStage>("Stages"); }
        }


        public OccurrenceIncident(Session session)
            : base(session) { }

    }

    /// <summary>
    /// Pairs a person ID with the incident ID read from the RecordID column.
    /// </summary>
    public struct OccurrenceIncidentSecurityKey
    {
        [Persistent("PersonID")]
        public int PersonID { get; set; }
        [Persistent("RecordID")]
        public int IncidentID { get; set; }
    }
}
