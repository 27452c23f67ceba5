/*
 * Holds an incident's report type, department, creator and owner, plus its stage, note and risk
 * assessment lists.
 */
using System.Collections.Generic;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Security.Poco
{
    public class OccurrenceIncident : SecurityPoco, ISecurableRecord
    {
        public int ReportTypeID { get; set; }
        public int DepartmentID { get; set; }
        public int CreatedByPersonID { get; set; }
        public int OwnerPersonID { get; set; }

        /// <summary>
        /// These lists are public fields, left null until assigned.
        /// </summary>
        public List<OccurrenceIncidentStage> Stages;
        public List<OccurrenceIncidentNote> Notes;
        public List<OccurrenceIncidentRiskAssessment> RiskAssessments;
    }
}
