using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    /// <summary>
    /// Composite key of document and department, so each pair appears at most once in
    /// xDocumentDepartment.
    /// </summary>
    public struct DocumentDepartmentKey
    {
        [Persistent("DocumentID"),Association("RelatedDepartmentsDocuments")]
        public Document Document { get; set; }
        
        [Persistent("DepartmentID")]
        public Department Department { get; set; }
    }
}
