/*
 * Describes a copy holder: the ID of the person holding the copy and of the person who created the
 * entry.
 */
namespace OblaVo.Bacchus.Security.DTO.Documents
{
    public class CopyHolderDTO : SecurityDTO
    {
        #region Properties
        public int CreatedByPersonID { get; set; }
        public int PersonID { get; set; }
        #endregion
        #region Constructors
        public CopyHolderDTO()
        {
        }
        #endregion
    }
}
