/*
 * Describes an approval cycle by its initiator and creator person IDs, together with the approval
 * items it contains.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.DTO.Documents
{
    public class ApprovalCycleDTO : SecurityDTO
    {
        #region Properties
        public int InitiatorPersonID { get; set; }
        public int CreatedByPersonID { get; set; }
        /// <summary>
        /// A public field rather than a property, set to an empty list by the constructor.
        /// </summary>
        public List<ApprovalItemDTO> ApprovalItems;
        #endregion
        #region Constructors
        public ApprovalCycleDTO()
        {
            ApprovalItems = new List<ApprovalItemDTO>();
        }
        #endregion
    }
}
