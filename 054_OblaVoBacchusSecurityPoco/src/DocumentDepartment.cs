/*
 * Joins a document ID to a department ID; instances sit in Document.DocumentDepartments.
 */
namespace OblaVo.Bacchus.Security.Poco
{
    public class DocumentDepartment : SecurityPoco, ISecurableRecord
    {
        public int DocumentID { get; set; }
        public int DepartmentID { get; set; }
    }
}
