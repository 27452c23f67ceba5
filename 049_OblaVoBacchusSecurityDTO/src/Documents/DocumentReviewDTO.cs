/*
 * Describes a document review by its creator and reviewer person IDs, with the review actions
 * recorded under it.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.DTO.Documents
{
    public class DocumentReviewDTO : SecurityDTO
    {
        #region Properties
        public int CreatedByPersonID { get; set; }
        public int ReviewedByPersonID { get; set; }
        /// <summary>
        /// A public field, set to an empty list by the constructor.
        /// </summary>
        public List<DocumentReviewActionDTO> ReviewActions;
        #endregion
        #region Constructors
        public DocumentReviewDTO()
        {
            ReviewActions = new List<DocumentReviewActionDTO>();
        }
        #endregion
    }
}
