/*
 * Copies a persisted approval cycle note into an ApprovalNote contract, reducing the cycle and
 * creator references to their IDs and turning the creation date into a string through
 * ToSmartDateCompatibleString.
 */
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using IxteLin.Contracts.Data;
using IxteLin.Core.EntityTranslators;

namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators
{
    public class ApprovalNoteTranslator
    {
        internal static ApprovalNote ObjectToContract(ApprovalCycleNote approvalNote)
        {
            // ApprovalCycle and CreatedByPerson must both be set, because their IDs are read
            // without a check.
            var contract = new ApprovalNote
            {
                ApprovalCycleID = approvalNote.ApprovalCycle.ID,
                CreatedByPersonID = approvalNote.CreatedByPerson.ID,
                CreatedByPersonName = approvalNote.CreatedByPersonName,
                DateCreated = approvalNote.DateCreated.ToSmartDateCompatibleString(),
                NoteSubject = approvalNote.NoteSubject,
                NoteText = approvalNote.NoteText
            };
            return contract;
        }
    }
}
