/*
 * Maps a note attached to a document. Document is stored in DocumentID and is the other end of
 * Document.Notes.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    public class DocumentNote : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }

        public int CreatedByPersonID { get; set; }

        [Persistent("DocumentID")]
        [Association()]
        public Document Document { get; set; }

        public DocumentNote(Session session)
            : base(session) { }

    }
}
