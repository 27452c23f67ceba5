/*
 * Maps the ChangeRequest table. The revision a request is raised against is stored in
 * RaisedAgainstRevisionID and appears in DocumentRevision.ChangeRequests. People and status are
 * kept as plain integer IDs.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    [Persistent("ChangeRequest")]
    public class DocumentChangeRequest : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }

        public int OwnerPersonID { get; set; }

        public int RaisedByPersonID { get; set; }

        public int CreatedByPersonID { get; set; }

        [Association()]
        [Persistent("RaisedAgainstRevisionID")]
        public DocumentRevision Revision { get; set; }

        public int StatusID { get; set; }

        public DocumentChangeRequest(Session session) : base(session) { }

    }
}
