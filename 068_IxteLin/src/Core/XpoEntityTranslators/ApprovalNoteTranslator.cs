/*
 * Copies an approval cycle note into its ApprovalNote contract, taking ids from the related cycle
 * and creator. A note that lacks either related object throws NullReferenceException instead of
 * producing a partial contract.
 */
using IxteLin.Contracts.Data;
using IxteLin.Core.XpoEntity.Documents;

namespace IxteLin.Core.XpoEntityTranslators
{
    public class ApprovalNoteTranslator
    {
        internal static ApprovalNote ObjectToContract(ApprovalCycleNote xpoApprovalNote)
        {
            var contract = new ApprovalNote
            {
                ApprovalCycleID = xpoApprovalNote.ApprovalCycle.ID,
                CreatedByPersonID = xpoApprovalNote.CreatedByPerson.ID,
                CreatedByPersonName = xpoApprovalNote.CreatedByPersonName,
                DateCreated = xpoApprovalNote.CreatedDate,
                NoteSubject = xpoApprovalNote.NoteSubject,
                NoteText = xpoApprovalNote.NoteText
            };
            return contract;
        }
    }
}
