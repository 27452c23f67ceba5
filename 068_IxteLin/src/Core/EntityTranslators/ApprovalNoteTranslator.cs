/*
 * Builds an ApprovalNote contract from an approval cycle note by copying its cycle ID, creator ID
 * and name, creation date, subject and text one field at a time; nothing is computed or checked.
 */
namespace IxteLin.Core.EntityTranslators
{
    public class ApprovalNoteTranslator
    {
        /// <summary>
        /// A null note is read straight away, so callers must pass a loaded object.
        /// </summary>
        internal static Contracts.Data.ApprovalNote ObjectToContract(
            OblaVo.Bacchus.BusinessObjects.Documents.ApprovalCycleNote boApprovalNote)
        {
            return new Contracts.Data.ApprovalNote
                       {
                           ApprovalCycleID = boApprovalNote.ApprovalCycleID,
                           CreatedByPersonID = boApprovalNote.CreatedByPersonID,
                           CreatedByPersonName = boApprovalNote.CreatedByPersonName,
                           DateCreated = boApprovalNote.DateCreated,
                           NoteSubject = boApprovalNote.NoteSubject,
                           NoteText = boApprovalNote.NoteText,
                       };
        }
    }
}
