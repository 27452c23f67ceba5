/*
 * Describes a document as a tree: its creator, type, owner, author and status IDs at the top, with
 * child lists of actions, notes, reviews, change requests, approval cycles, copy holders,
 * notified-only people and departments beneath.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.DTO.Documents
{
    public class DocumentDTO : SecurityDTO
    {
        #region Properties
        public int CreatedByPersonID { get; set; }
        public int DocumentTypeID { get; set; }
        public int OwnerPersonID { get; set; }
        public int AuthorPersonID { get; set; }
        public int StatusID { get; set; }
        /// <summary>
        /// These collections are public fields rather than properties; the constructor gives each
        /// one an empty list.
        /// </summary>
        public List<DocumentActionDTO> Actions;
        public List<DocumentNoteDTO> Notes;
        public List<DocumentReviewDTO> Reviews;
        public List<ChangeRequestDTO> ChangeRequests;
        public List<ApprovalCycleDTO> ApprovalCycles;
        public List<CopyHolderDTO> CopyHolders;
        public List<NotifiedOnlyDTO> NotifiedOnlys;
        public List<DocumentDepartmentDTO> DocumentDepartments;
        #endregion
        #region Constructors
        public DocumentDTO()
        {
            // Filling all eight lists here means a new document can take children at once without
            // null checks.
            Actions = new List<DocumentActionDTO>();
            Notes = new List<DocumentNoteDTO>();
            Reviews = new List<DocumentReviewDTO>();
            ChangeRequests = new List<ChangeRequestDTO>();
            ApprovalCycles = new List<ApprovalCycleDTO>();
            CopyHolders = new List<CopyHolderDTO>();
            NotifiedOnlys = new List<NotifiedOnlyDTO>();
            DocumentDepartments = new List<DocumentDepartmentDTO>();
        }
        #endregion
    }
}
