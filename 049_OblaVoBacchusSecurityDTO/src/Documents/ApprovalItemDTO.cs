/*
 * Describes one approval item by the IDs of the person who created it and the person notified.
 */
namespace OblaVo.Bacchus.Security.DTO.Documents
{
    public class ApprovalItemDTO : SecurityDTO
    {
        #region Properties

        public int CreatedByPersonID { get; set; }
        public int NotifiedPersonID { get; set; }
        #endregion
        #region Constructors
        public ApprovalItemDTO()
        {
        }
        #endregion
    }
}
