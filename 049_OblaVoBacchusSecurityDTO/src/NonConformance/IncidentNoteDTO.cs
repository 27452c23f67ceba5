/*
 * Describes a note on an incident by the ID of its creator.
 */
namespace OblaVo.Bacchus.Security.DTO.NonConformance
{
    public class IncidentNoteDTO : SecurityDTO
    {
        #region Properties
        public int CreatedByPersonID { get; set; }
        #endregion
        #region Constructors
        public IncidentNoteDTO()
        {
        }
        #endregion
    }
}
