/*
 * Holds an action's creator and owner person IDs and a reference to the revision it belongs to.
 */
namespace OblaVo.Bacchus.Security.Poco
{
    public class DocumentAction : SecurityPoco, ISecurableRecord
    {
        public int CreatedByPersonID { get; set; }
        public int OwnerPersonID { get; set; }

        public DocumentRevision Revision { get; set; }
    }
}
