/*
 * Holds an approval item's creator and the person notified of it.
 */
namespace OblaVo.Bacchus.Security.Poco
{
    public class DocumentApprovalItem : SecurityPoco, ISecurableRecord
    {
        public int CreatedByPersonID { get; set; }
        public int NotifiedPersonID { get; set; }
    }
}
