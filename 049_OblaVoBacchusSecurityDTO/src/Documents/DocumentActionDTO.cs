/*
 * Describes an action on a document by the IDs of its creator and its owner.
 */
namespace OblaVo.Bacchus.Security.DTO.Documents
{
    public class DocumentActionDTO:SecurityDTO
    {
        #region Properties
        public int CreatedByPersonID { get; set; }
        public int OwnerPersonID { get; set; }
        #endregion
        #region Constructors
        public DocumentActionDTO()
        {          
        }
        #endregion
    }
}
