/*
 * Maps the link table xDocumentDepartment, joining a Document to a Department through a composite
 * key of both references, with a read-only alias for each half.
 */
using DevExpress.Xpo;
using IxteLin.Core.XpoEntity.DocumentRelationShip;

namespace IxteLin.Core.XpoEntity.Documents
{
    public struct DocumentDepartmentKey
    {
        /// <summary>
        /// The association name must match the collection declared on Document, so that XPO lists
        /// these link rows there.
        /// </summary>
        [Persistent("DocumentID"),Association("RelatedDepartmentsDocuments")]
        public Document Document { get; set; }
        
        [Persistent("DepartmentID")]
        public Department Department { get; set; }
    }

    [Persistent("xDocumentDepartment")]
    public class DocumentDepartment : XPLiteObject
    {
        /// <summary>
        /// Its two members form the DocumentID and DepartmentID key columns.
        /// </summary>
        [Key, Persistent]
        public DocumentDepartmentKey Key;

        public DocumentDepartment(Session session) : base(session) { }

        /// <summary>
        /// This alias and the next let criteria use Document or Department directly instead of the
        /// Key path.
        /// </summary>
        [PersistentAlias("Key.Document")]
        public Document Document
        {
            get
            {
                return (Document)(EvaluateAlias("Document"));
            }
        }

        [PersistentAlias("Key.Department")]
        public Department Department
        {
            get
            {
                return (Department)(EvaluateAlias("Department"));
            }
        }
    }
}
