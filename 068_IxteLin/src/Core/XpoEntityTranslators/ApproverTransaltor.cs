/*
 * Maps an approval item to the Approver contract field for field, and reports the person who was
 * notified as the approver. The response and responder values are copied as the item already
 * exposes them.
 */
using IxteLin.Contracts.Data;
using IxteLin.Core.XpoEntity.Documents;

namespace IxteLin.Core.XpoEntityTranslators
{
    public class ApproverTransaltor
    {
        internal static Approver ObjectToContract(ApprovalItem xpoApprovalItem)
        {
            var contract = new Approver
            {
                ApproverPersonID = xpoApprovalItem.NotifiedPersonID, 
                ApproverPersonName = xpoApprovalItem.NotifiedPersonName,
                ResponseID = xpoApprovalItem.ResponseID,
                Response = xpoApprovalItem.ResponseName,
                ResponseDate = xpoApprovalItem.ResponseDate,
                RespondedByPersonID = xpoApprovalItem.RespondedByPersonID,
                RespondedByPersonName = xpoApprovalItem.RespondedByPersonName
            };

            // The time is copied only when the item has one, so an unanswered item leaves the
            // contract's ResponseDateTime at whatever the contract starts with.
            if (xpoApprovalItem.ResponseDateTime != null)
            {
                contract.ResponseDateTime = xpoApprovalItem.ResponseDateTime.Value;
            }
            return contract;
        }
    }
}
