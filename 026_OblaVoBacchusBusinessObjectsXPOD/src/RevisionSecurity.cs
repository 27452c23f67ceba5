/*
 * Maps rows of the DocumentSecurity table, each pairing a person with a revision through a
 * composite key struct stored in the PersonID and RecordID columns. The PersonID and Revision
 * properties read and write through that key.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public struct RevisionSecurityKey
    {
        [Persistent("PersonID")]
        public int PersonID { get; set; }

        [Persistent("RecordID")]
        [Association("Revision-Security")]
        public Revision Revision { get; set; }
    }

    [Persistent("DocumentSecurity")]
    public class RevisionSecurity : XPLiteObject
    {
        public RevisionSecurity(Session session) : base(session)
        {
        }

        [Key]
        [Persistent()]
        public RevisionSecurityKey Key { get; set; }

        [PersistentAlias("Key.PersonID")]
        public int PersonID
        {
            get { return Key.PersonID; }
            // Key returns a copy of the struct, so the copy is changed and assigned back.
            // Assigning to Key.PersonID directly would not compile.
            set { var k = Key; k.PersonID = value; Key = k; }
        }

        [PersistentAlias("Key.Revision")]
        public Revision Revision
        {
            get { return Key.Revision; }
            set { var k = Key; k.Revision = value; Key = k; }
        }
    }
}
