/*
 * Describes an occurrence incident by owner, creator, report type and department IDs, with its
 * stages, notes, risk assessments and linked occurrences taken from the Occurrences namespace.
 */
using System.Collections.Generic;
using OblaVo.Bacchus.Security.DTO.Occurrences;

namespace OblaVo.Bacchus.Security.DTO.Incidents
{
    public class OccurrenceIncidentDTO : SecurityDTO
    {
        #region Properties
        public int OwnerPersonID { get; set; }
        public int CreatedByPersonID { get; set; }
        public int ReportTypeID { get; set; }
        public int DepartmentID { get; set; }
        /// <summary>
        /// These are public fields; the constructor gives each one an empty list, so children can
        /// be added at once.
        /// </summary>
        public List<OccurrenceIncidentStageDTO> Stages;
        public List<OccurrenceIncidentNoteDTO> Notes;
        public List<OccurrenceIncidentRiskAssessmentDTO> RiskAssessments;
        public List<OccurrenceDTO> Occurrences;
        #endregion
        #region Constructors
        public OccurrenceIncidentDTO()
        {
            Stages = new List<OccurrenceIncidentStageDTO>();
            Notes = new List<OccurrenceIncidentNoteDTO>();
            RiskAssessments = new List<OccurrenceIncidentRiskAssessmentDTO>();
            Occurrences = new List<OccurrenceDTO>();
        }
        #endregion
    }
}
