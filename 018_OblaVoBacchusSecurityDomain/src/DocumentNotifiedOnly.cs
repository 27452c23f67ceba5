/*
 * Maps the NotifiedOnly table, recording a person ID against a document revision through
 * RevisionID. Rows surface in DocumentRevision.NotifiedOnlys.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    [Persistent("NotifiedOnly")]
    public class DocumentNotifiedOnly : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }

        public int CreatedByPersonID { get; set; }

        public int PersonID { get; set; }

        [Association]
        [Persistent("RevisionID")]
        public DocumentRevision Revision { get; set; }

        public DocumentNotifiedOnly(Session session)
            : base(session) { }

    }
}
