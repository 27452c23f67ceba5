/*
 * Describes an action inside an occurrence incident stage by its owner and creator person IDs.
 */
namespace OblaVo.Bacchus.Security.DTO.Incidents
{
    public class OccurrenceIncidentActionDTO : SecurityDTO
    {
        #region Properties
        public int OwnerPersonID { get; set; }
        public int CreatedByPersonID { get; set; }
        #endregion
        #region Constructors
        public OccurrenceIncidentActionDTO()
        {
        }
        #endregion
    }
}
