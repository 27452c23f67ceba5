/*
 * Holds a stage's owner, stage type and creator IDs and the actions tied to that stage.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.DTO.NonConformance
{
    /// <summary>
    /// A stage in the life of an Incident.
    /// </summary>
    public class IncidentStageDTO : SecurityDTO
    {
        #region Properties
        public int OwnerPersonID { get; set; }
        public int IncidentStageTypeID { get; set; }
        public int CreatedByPersonID { get; set; }
        public List<IncidentStageActionDTO> Actions { get; set; } 
        #endregion
        #region Constructors
        public IncidentStageDTO()
        {
            // Created empty so actions can be added straight after construction.
            Actions = new List<IncidentStageActionDTO>();
        }
        #endregion
    }
}
