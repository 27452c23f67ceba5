/*
 * Turns a document-department link into a Department contract that describes the linked
 * department. Every department field falls back to an empty string or -1 when the link has no
 * department.
 */
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.Xpo.Common;
using IxteLin.Contracts.Data;
using Department = IxteLin.Contracts.Data.Department;

namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators
{
    public class DepartmentTranslator
    {
        public static Department ObjectToContract(DocumentDepartment dept)
        {

            // CalculatedPath fills DepartmentDescription, Description and FriendlyName. ParentID
            // is -1 for a top-level department. SourceID is the document side of the link, and
            // TargetID repeats the department ID.
            var storageDepartment = new Department
                {
                    DepartmentDescription = dept.Department != null ? dept.Department.CalculatedPath : string.Empty,
                    DepartmentName = dept.Department != null ? dept.Department.Name : string.Empty,
                    Description = dept.Department != null ? dept.Department.CalculatedPath : string.Empty,
                    FriendlyName = dept.Department != null ? dept.Department.CalculatedPath : string.Empty,
                    ID = dept.Department != null ? dept.Department.ID : -1,
                    ParentID = dept.Department != null && dept.Department.Parent != null ? dept.Department.Parent.ID : -1,
                    SourceID = dept.Document != null ? dept.Document.ID : -1,
                    TargetID = dept.Department != null ? dept.Department.ID : -1
                };
            return storageDepartment;
        }
    }
}
