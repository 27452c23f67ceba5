/*
 * Maps rows of DocumentSecurityCalculation. Each row is a pair of person ID and document ID held
 * in a composite key, with no other columns.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    [Persistent("DocumentSecurityCalculation")]
    public class DocumentSecurity : XPLiteObject
    {
        [Key()]
        [Persistent]
        public DocumentSecurityKey Key { get; set; }

        public DocumentSecurity(Session session)
            : base(session) { }

    }
    public struct DocumentSecurityKey
    {
        [Persistent("PersonID")]
        public int PersonID { get; set; }
        /// <summary>
        /// The property is DocumentID, but the column it reads is RecordID.
        /// </summary>
        [Persistent("RecordID")]
        public int DocumentID { get; set; }
    }
}
