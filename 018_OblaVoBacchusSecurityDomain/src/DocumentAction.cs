/*
 * Maps an action recorded against a document revision. Revision is stored in RevisionID and is the
 * other end of DocumentRevision.Actions.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    public class DocumentAction : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }

        public int CreatedByPersonID { get; set; }

        public int OwnerPersonID { get; set; }

        [Persistent("RevisionID")]
        [Association()]
        public DocumentRevision Revision { get; set; }

        public DocumentAction(Session session)
            : base(session) { }

    }
}
