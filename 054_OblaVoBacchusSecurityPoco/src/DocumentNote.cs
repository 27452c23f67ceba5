/*
 * Holds a document note's ID, from SecurityPoco, and the person who created it.
 */
namespace OblaVo.Bacchus.Security.Poco
{
    public class DocumentNote : SecurityPoco, ISecurableRecord
    {
        public int CreatedByPersonID { get; set; }
    }
}
