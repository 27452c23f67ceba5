using System;

namespace OblaVo.Bacchus.Security.DTO.NonConformance
{
    /// <summary>
    /// An Action that is associated with an incident stage.
    /// </summary>
    public class IncidentStageActionDTO : SecurityDTO
    {
        #region Properties
        /// <summary>
        /// Owner and creator are separate person IDs, so an action can be assigned to someone other
        /// than its author.
        /// </summary>
        public int OwnerPersonID { get; set; }
        public int CreatedByPersonID { get; set; }
        #endregion
        #region Constructors
        public IncidentStageActionDTO()
        {
        }
        #endregion
    }
}
