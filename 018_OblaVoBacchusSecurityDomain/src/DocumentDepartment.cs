/*
 * Maps the xDocumentDepartment link table. Its composite key, held in the DocumentDepartmentKey
 * struct, is made of a document reference and a department ID.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    [Persistent("xDocumentDepartment")]
    public class DocumentDepartment : XPLiteObject
    {
        # region Private declarations

        /// <summary>
        /// Not stored. A row is identified by Key instead.
        /// </summary>
        [NonPersistent]
        public int ID { get; set; }
        
        [Persistent]
        [Key()]
        public DocumentDepartmentKey Key;
        
        #endregion

        /// <summary>
        /// EvaluateAlias computes the alias expression on this object, so DocumentID reads through
        /// Key.Document rather than a field of its own. DepartmentID below reads Key the same way.
        /// </summary>
        [PersistentAlias("Key.Document.ID")]
        public int DocumentID
        {
            get { return (int)EvaluateAlias("DocumentID"); }
        }
        
        [PersistentAlias("Key.DepartmentID")]
        public int DepartmentID
        {
            get { return (int)EvaluateAlias("DepartmentID"); }
        }
        
        public DocumentDepartment(Session session)
            : base(session) { }
    }

    public struct DocumentDepartmentKey
    {
        /// <summary>
        /// Matches Document.DocumentDepartments by name. The reference is stored in the DocumentID
        /// column as part of the key.
        /// </summary>
        [Association("RelatedDepartmentsDocuments")]
        [Persistent("DocumentID")]
        public Document Document { get; set; }
        [Persistent("DepartmentID")]
        public int DepartmentID { get; set; }
    }
}
