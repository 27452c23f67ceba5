/*
 * Maps the Revision table, which sits in the middle of the document model. Each revision belongs
 * to one Document through DocumentID. It is the parent end for actions, copy holders,
 * notified-only entries, approval cycles and change requests, each of which stores its link back
 * in its own column. Owner, author, creator and status are plain integer IDs.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    [Persistent("Revision")]
    public class DocumentRevision : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }
        
        public int OwnerPersonID { get; set; }
        
        public int AuthorPersonID { get; set; }
        
        public int CreatedByPersonID { get; set; }
        
        public int StatusID { get; set; }

        [Association()]
        [Persistent("DocumentID")]
        public Document Document { get; set; }

        /// <summary>
        /// XPO loads each of these collections from the child table on first read through
        /// GetCollection.
        /// </summary>
        [Association()]
        public XPCollection<DocumentAction> Actions
        {
            get { return GetCollection<DocumentAction>("Actions"); }
        }

        [Association()]
        public XPCollection<DocumentCopyHolder> CopyHolders
        {
            get { return GetCollection<DocumentCopyHolder>("CopyHolders"); }
        }

        [Association()]
        public XPCollection<DocumentNotifiedOnly> NotifiedOnlys
        {
            get { return GetCollection<DocumentNotifiedOnly>("NotifiedOnlys"); }
        }

        [Association()]
        public XPCollection<DocumentApprovalCycle> ApprovalCycles
        {
            get { return GetCollection<DocumentApprovalCycle>("ApprovalCycles"); }
        }

        /// <summary>
        /// Filled from ChangeRequest rows whose RaisedAgainstRevisionID equals this ID, not from a
        /// RevisionID column.
        /// </summary>
        [Association()]
        public XPCollection<DocumentChangeRequest> ChangeRequests
        {
            get { return GetCollection<DocumentChangeRequest>("ChangeRequests"); }
        }

        public DocumentRevision(Session session)
            : base(session) { }

    }
}
