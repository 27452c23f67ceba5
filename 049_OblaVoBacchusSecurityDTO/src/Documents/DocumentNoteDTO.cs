/*
 * Describes a note on a document by the ID of the person who created it.
 */
namespace OblaVo.Bacchus.Security.DTO.Documents
{
    public class DocumentNoteDTO : SecurityDTO
    {
        #region Properties
        public int CreatedByPersonID { get; set; }
        #endregion
        #region Constructors
        public DocumentNoteDTO()
        {
        }
        #endregion
    }
}
