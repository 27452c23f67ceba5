using System;

namespace OblaVo.Bacchus.Security.DTO.Documents
{
    /// <summary>
    /// The Review Action that will take place on the Review item.
    /// </summary>
    public class DocumentReviewActionDTO : SecurityDTO
    {
        #region Properties
        /// <summary>
        /// CreatedByPersonID and ReviewerPersonID may differ, since one person can assign a review
        /// to another.
        /// </summary>
        public int CreatedByPersonID { get; set; }
        public int ReviewerPersonID { get; set; }
        #endregion
        #region Constructors
        public DocumentReviewActionDTO()
        {
        }
        #endregion
    }
}
