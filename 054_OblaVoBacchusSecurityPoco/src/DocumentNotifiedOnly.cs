/*
 * Links a person, and whoever created the link, to one revision, shaped like DocumentCopyHolder.
 */
namespace OblaVo.Bacchus.Security.Poco
{
    public class DocumentNotifiedOnly : SecurityPoco, ISecurableRecord
    {
        public int CreatedByPersonID { get; set; }
        public int PersonID { get; set; }

        public DocumentRevision Revision { get; set; }
    }
}
