/*
 * Builds an Approver contract from an approval item. A missing notified person, response or
 * responder becomes -1 as its ID, and a missing responder gives an empty name. The nullable
 * response time is copied only when it has a value; otherwise the contract keeps its default.
 */
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using IxteLin.Contracts.Data;
using IxteLin.Core.EntityTranslators;

namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators
{
    public class ApproverTransaltor
    {
        internal static Approver ObjectToContract(ApprovalItem approvalItem)
        {
            // The approver name comes from the item's own NotifiedPersonName. The responder name
            // is read as FullName from the responder object, which is why it needs its own null
            // check.
            var contract = new Approver
            {
                ApproverPersonID = approvalItem.NotifiedPerson != null ? 
                                   approvalItem.NotifiedPerson.ID : -1,
                ApproverPersonName = approvalItem.NotifiedPersonName,
                ResponseID = approvalItem.Response != null ? approvalItem.Response.ID : -1,
                Response = approvalItem.ResponseName,
                ResponseDate = approvalItem.ResponseDate.ToSmartDateCompatibleString(),
                RespondedByPersonID = approvalItem.RespondedByPerson != null ? approvalItem.RespondedByPerson.ID : -1,
                RespondedByPersonName = approvalItem.RespondedByPerson != null ? approvalItem.RespondedByPerson.FullName : string.Empty
            };
            if (approvalItem.ResponseDateTime.HasValue)
            {
                contract.ResponseDateTime = approvalItem.ResponseDateTime.Value;
            }
            return contract;
        }
    }
}
