/*
 * Describes one stage of an occurrence incident by owner and creator person IDs, and holds the
 * actions taken in that stage.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.DTO.Incidents
{
    public class OccurrenceIncidentStageDTO : SecurityDTO
    {
        #region Properties
        public int OwnerPersonID { get; set; }
        public List<OccurrenceIncidentActionDTO> Actions { get; set; }
        public int CreatedByPersonID { get; set; }
        #endregion
        #region Constructors
        public OccurrenceIncidentStageDTO()
        {
            // Starts empty so actions can be added without a null check.
            Actions = new List<OccurrenceIncidentActionDTO>();
        }
        #endregion
    }
}
