/*
 * Maps rows of the ApprovalItem table. Each row is tied to one approval cycle through the
 * ApprovalCycleID column, the reverse side of DocumentApprovalCycle.ApprovalItems.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    [Persistent("ApprovalItem")]
    public class DocumentApprovalItem : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }
        
        public int CreatedByPersonID { get; set; }
        
        public int NotifiedPersonID { get; set; }

        [Association()]
        [Persistent("ApprovalCycleID")]
        public DocumentApprovalCycle ApprovalCycle { get; set; }

        public DocumentApprovalItem(Session session) : base(session) { }

    }
}
