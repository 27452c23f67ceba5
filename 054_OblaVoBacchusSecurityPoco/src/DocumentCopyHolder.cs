/*
 * Links a person, and whoever created the link, to one document revision.
 */
namespace OblaVo.Bacchus.Security.Poco
{
    public class DocumentCopyHolder : SecurityPoco, ISecurableRecord
    {
        public int CreatedByPersonID { get; set; }
        public int PersonID { get; set; }

        public DocumentRevision Revision { get; set; }
    }
}
