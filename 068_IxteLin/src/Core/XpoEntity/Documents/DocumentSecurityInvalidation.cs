/*
 * Maps the SecurityInvalidation table twice: DocumentSummarySecurityInvalidation links each row to
 * a RevisionSummary and DocumentSecurityInvalidation to a Revision, both through column
 * InvalidatedRecordID. Each class is an XPLiteObject whose identity is a struct key of
 * invalidation type, permission set, person id and revision, with flat properties that read and
 * write through that key. DocumentBaseObject is a non-persistent base for other document classes.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;

namespace IxteLin.Core.XpoEntity.Documents
{
    [PersistentAttribute("SecurityInvalidation")]
    public class DocumentSummarySecurityInvalidation : XPLiteObject
    {
        public DocumentSummarySecurityInvalidation(Session session)
            : base(session)
        { }

        /// <summary>
        /// Composite key: XPO stores the four struct members as separate columns, and two rows are
        /// the same object only when all four match.
        /// </summary>
        [KeyAttribute, PersistentAttribute()]
        public DocumentSummarySecurityInvalidationKey Key { get; set; }

        /// <summary>
        /// These aliased properties repeat parts of the key for criteria; they read from and write
        /// into Key.
        /// </summary>
        [PersistentAlias("Key.InvalidationType")]
        public int InvalidationType { get { return Key.InvalidationType; } set { var k = Key; k.InvalidationType = value; Key = k; } }

        /// <summary>
        /// The key is a struct, so Key.PermissionSet = value would not compile; the setter copies
        /// Key, changes the copy and assigns it back, as the other aliased setters do.
        /// </summary>
        [PersistentAlias("Key.PermissionSet")]
        public int PermissionSet { get { return Key.PermissionSet; } set { var k = Key; k.PermissionSet = value; Key = k; } }

        [PersistentAlias("Key.PersonID")]
        public int PersonID { get { return Key.PersonID; } set { var k = Key; k.PersonID = value; Key = k; } }

        [PersistentAlias("Key.Revision")]
        public RevisionSummary Revision { get { return Key.Revision; } set { var k = Key; k.Revision = value; Key = k; } }
    }

    public struct DocumentSummarySecurityInvalidationKey
    {

        [PersistentAttribute("InvalidationType")]
        public int InvalidationType { get; set; }

        [PersistentAttribute("PermissionSet")]
        public int PermissionSet { get; set; }

        /// <summary>
        /// Column InvalidatedPersonID holds a plain int, not a Person reference, so no association
        /// is formed.
        /// </summary>
        [PersistentAttribute("InvalidatedPersonID")]
        public int PersonID { get; set; }

        /// <summary>
        /// Column InvalidatedRecordID is shared with DocumentSecurityInvalidationKey.Revision; here
        /// it is read as a RevisionSummary id under its own association name.
        /// </summary>
        [PersistentAttribute("InvalidatedRecordID"), Association("RevisionSummary-SecurityInvalidation")]
        public RevisionSummary Revision { get; set; }
    }

    [PersistentAttribute("SecurityInvalidation")]
    public class DocumentSecurityInvalidation : XPLiteObject
    {
        public DocumentSecurityInvalidation(Session session)
            : base(session)
        { }

        [KeyAttribute, PersistentAttribute()]
        public DocumentSecurityInvalidationKey Key { get; set; }

        [PersistentAlias("Key.InvalidationType")]
        public int InvalidationType { get { return Key.InvalidationType; } set { var k = Key; k.InvalidationType = value; Key = k; } }

        [PersistentAlias("Key.PermissionSet")]
        public int PermissionSet { get { return Key.PermissionSet; } set { var k = Key; k.PermissionSet = value; Key = k; } }

        [PersistentAlias("Key.PersonID")]
        public int PersonID { get { return Key.PersonID; } set { var k = Key; k.PersonID = value; Key = k; } }

        [PersistentAlias("Key.Revision")]
        public Revision Revision { get { return Key.Revision; } set { var k = Key; k.Revision = value; Key = k; } }
    }

    public struct DocumentSecurityInvalidationKey
    {
        [PersistentAttribute("InvalidationType")]
        public int InvalidationType { get; set; }

        [PersistentAttribute("PermissionSet")]
        public int PermissionSet { get; set; }

        [PersistentAttribute("InvalidatedPersonID")]
        public int PersonID { get; set; }

        [PersistentAttribute("InvalidatedRecordID"), Association("Revision-SecurityInvalidation")]
        public Revision Revision { get; set; }
    }

    /// <summary>
    /// NonPersistent: XPO creates no table for this class; members declared on it would be stored
    /// with each persistent descendant.
    /// </summary>
    [NonPersistent()]
    public class DocumentBaseObject : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        public DocumentBaseObject(Session session)
            : base(session)
        { }
    }
}
