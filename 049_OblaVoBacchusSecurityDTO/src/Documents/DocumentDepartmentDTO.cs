/*
 * Links a document to a department by the two IDs.
 */
namespace OblaVo.Bacchus.Security.DTO.Documents
{
    public class DocumentDepartmentDTO : SecurityDTO
    {
        #region Properties

        public int DocumentID { get; set; }
        public int DepartmentID { get; set; }
        #endregion
        #region Constructors
        public DocumentDepartmentDTO()
        {
        }
        #endregion
    }
}
