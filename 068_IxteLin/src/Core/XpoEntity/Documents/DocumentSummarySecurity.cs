/*
 * Maps DocumentSecurity rows, each keyed by a person ID and a RevisionSummary that is stored in
 * the RecordID column.
 */
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    public struct RevisionSummarySecurityKey
    {
        [Persistent("PersonID")]
        public int PersonID { get; set; }

        [Persistent("RecordID"), Association("RevisionSummary-Security")]
        public RevisionSummary Revision { get; set; }
    }

    [Persistent("DocumentSecurity")]
    public class RevisionSummarySecurity : XPLiteObject
    {
        public RevisionSummarySecurity(Session session) : base(session) { }

        [Key, Persistent]
        public RevisionSummarySecurityKey Key { get; set; }

        [PersistentAlias("Key.PersonID")]
        public int PersonID
        {
            get { return Key.PersonID; }
            // The key is a struct returned by value, so each setter copies it, changes the copy
            // and assigns it back; assigning Key.PersonID in place would not compile.
            set { var k = Key; k.PersonID = value; Key = k; }
        }

        [PersistentAlias("Key.Revision")]
        public RevisionSummary Revision
        {
            get { return Key.Revision; }
            set { var k = Key; k.Revision = value; Key = k; }
        }
    }
}
