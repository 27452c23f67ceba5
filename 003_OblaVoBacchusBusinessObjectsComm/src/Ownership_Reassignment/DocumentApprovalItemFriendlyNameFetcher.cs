/*
 * Labels approval items and approval cycles through the document revision they belong to. Each
 * constructor swaps its own id for its parent id and passes it on, so every label comes from the
 * document revision fetcher's query.
 */
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Filters.Conditions;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
    public class DocumentApprovalItemFriendlyNameFetcher : DocumentApprovalCycleFriendlyNameFetcher
    {
        protected int mApprovalItemId;

        /// <summary>
        /// An approval item costs four lookups before any label is read: item to cycle here, cycle
        /// to revision, then revision to document id and status id.
        /// </summary>
        public DocumentApprovalItemFriendlyNameFetcher(int approvalItemId)
            : base(GenerateIdSql("Document", "Document.Revision.ApprovalCycle.ApprovalItem.ApprovalCycleID", "Document.Revision.ApprovalCycle.ApprovalItem.ID", approvalItemId))
        {
            mApprovalItemId = approvalItemId;
        }
    }

    public class DocumentApprovalCycleFriendlyNameFetcher : DocumentRevisionFriendlyNameFetcher
    {
        protected int mApprovalCycleId;

        public DocumentApprovalCycleFriendlyNameFetcher(int approvalCycleId) : base(GenerateIdSql("Document", "Document.Revision.ApprovalCycle.RevisionID", "Document.Revision.ApprovalCycle.ID", approvalCycleId))
        {
            mApprovalCycleId = approvalCycleId;            
        }
    }


}
