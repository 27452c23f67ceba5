/*
 * Describes a change request by its owner, raiser and creator person IDs and a numeric status ID.
 */
namespace OblaVo.Bacchus.Security.DTO.Documents
{
    public class ChangeRequestDTO : SecurityDTO
    {
        #region Properties
        public int OwnerPersonID { get; set; }
        public int RaisedByPersonID { get; set; }
        public int CreatedByPersonID { get; set; }
        public int StatusID { get; set; }
        #endregion
        #region Constructors
        public ChangeRequestDTO()
        {
        }
        #endregion
    }
}
