/*
 * Holds an approval cycle's initiator and creator person IDs and its approval items.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.Poco
{
    public class DocumentApprovalCycle : SecurityPoco, ISecurableRecord
    {
        public int InitiatorPersonID { get; set; }
        public int CreatedByPersonID { get; set; }
        /// <summary>
        /// Public field with no initializer, so it is null until assigned.
        /// </summary>
        public List<DocumentApprovalItem> ApprovalItems;
    }
}
