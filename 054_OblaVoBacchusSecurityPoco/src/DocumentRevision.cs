/*
 * Holds a revision's creator, owner, author and status, a reference back to its Document, and
 * lists of its actions, copy holders, notified-only people, approval cycles and change requests.
 */
using System.Collections.Generic;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Security.Poco
{
    public class DocumentRevision : SecurityPoco, ISecurableRecord
    {
        public int CreatedByPersonID { get; set; }
        public int OwnerPersonID { get; set; }
        public int AuthorPersonID { get; set; }
        public int StatusID { get; set; }

        /// <summary>
        /// Nothing links this to Document.Revisions, so setting one side leaves the other
        /// unchanged.
        /// </summary>
        public Document Document { get; set; }

        public List<DocumentAction> Actions;
        public List<DocumentCopyHolder> CopyHolders;
        public List<DocumentNotifiedOnly> NotifiedOnlys;
        public List<DocumentApprovalCycle> ApprovalCycles;
        public List<DocumentChangeRequest> ChangeRequests;
    }
}
