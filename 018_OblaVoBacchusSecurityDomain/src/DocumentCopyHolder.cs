/*
 * Maps the CopyHolder table, linking a person ID to a document revision through RevisionID. Each
 * row appears in that revision's CopyHolders collection.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    [Persistent("CopyHolder")]
    public class DocumentCopyHolder : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }

        public int CreatedByPersonID { get; set; }

        public int PersonID { get; set; }

        [Association()]
        [Persistent("RevisionID")]
        public DocumentRevision Revision { get; set; }

        public DocumentCopyHolder(Session session) : base(session) { }

    }
}
