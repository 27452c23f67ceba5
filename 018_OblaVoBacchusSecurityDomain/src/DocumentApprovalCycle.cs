/*
 * Maps rows of the ApprovalCycle table. Each cycle belongs to one revision through RevisionID and
 * owns the approval items whose ApprovalCycle reference points back to it.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    [Persistent("ApprovalCycle")]
    public class DocumentApprovalCycle : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }
        
        /// <summary>
        /// People are held as plain integer IDs, not as object references.
        /// </summary>
        public int InitiatorPersonID { get; set; }
        
        public int CreatedByPersonID { get; set; }

        [Association()]
        public XPCollection<DocumentApprovalItem> ApprovalItems
        {
            get { return GetCollection<DocumentApprovalItem>("ApprovalItems"); }
        }

        [Association()]
        [Persistent("RevisionID")]
        public DocumentRevision Revision { get; set; }

        public DocumentApprovalCycle(Session session) : base(session) { }
        
    }
}
