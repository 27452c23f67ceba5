/*
 * Describes a note on an occurrence incident by the ID of its creator.
 */
namespace OblaVo.Bacchus.Security.DTO.Incidents
{
    public class OccurrenceIncidentNoteDTO : SecurityDTO
    {
        #region Properties
        public int CreatedByPersonID { get; set; }
        #endregion
        #region Constructors
        public OccurrenceIncidentNoteDTO()
        {
        }
        #endregion
    }
}
