/*
 * Maps an ApprovalItem business object onto the Approver contract, keeping the approver's identity
 * apart from the person who actually responded.
 */
using OblaVo.Bacchus.BusinessObjects.Documents;

namespace IxteLin.Core.EntityTranslators
{
    public class ApproverTransaltor
    {
        internal static Contracts.Data.Approver ObjectToContract(ApprovalItem boApprover)
        {
            // ApproverPersonID comes from the item's CreatedByPersonID and ApproverPersonName from
            // DisplayName, while the response fields and responder identity copy across unchanged.
            return new Contracts.Data.Approver
            {
                ApproverPersonID = boApprover.CreatedByPersonID,
                ApproverPersonName = boApprover.DisplayName,

                ResponseID = boApprover.ResponseID,
                Response = boApprover.ApproverResponse,
                ResponseDate = boApprover.ResponseDate,
                ResponseDateTime = boApprover.ResponseDateTime,
                RespondedByPersonID = boApprover.RespondedByPersonID,
                RespondedByPersonName = boApprover.RespondedByPersonName
            };
        }
    }
}
