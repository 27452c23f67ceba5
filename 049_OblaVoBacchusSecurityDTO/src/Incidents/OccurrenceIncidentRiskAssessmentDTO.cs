/*
 * Describes a risk assessment on an occurrence incident by the IDs of its owner and its creator.
 */
namespace OblaVo.Bacchus.Security.DTO.Incidents
{
    public class OccurrenceIncidentRiskAssessmentDTO : SecurityDTO
    {
        #region Properties
        public int OwnerPersonID { get; set; }
        public int CreatedByPersonID { get; set; }
        #endregion
        #region Constructors
        public OccurrenceIncidentRiskAssessmentDTO()
        {
        }
        #endregion
    }
}
