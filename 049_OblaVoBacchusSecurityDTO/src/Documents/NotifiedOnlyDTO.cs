/*
 * Describes a person who is only notified, plus the ID of the person who created that entry.
 */
namespace OblaVo.Bacchus.Security.DTO.Documents
{
    public class NotifiedOnlyDTO : SecurityDTO
    {
        #region Properties
        public int CreatedByPersonID { get; set; }
        public int PersonID { get; set; }
        #endregion
        #region Constructors
        public NotifiedOnlyDTO()
        {
        }
        #endregion
    }
}
