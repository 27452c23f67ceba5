/*
 * Turns a document–department link into a Department contract. The link's document becomes
 * SourceID, and the department becomes both ID and TargetID. The department's calculated path
 * fills every descriptive field.
 */
using IxteLin.Contracts.Data;
using IxteLin.Core.XpoEntity.Documents;

namespace IxteLin.Core.XpoEntityTranslators
{
    public class DepartmentTranslator
    {
        public static Department ObjectToContract(DocumentDepartment xpoDept)
        {
            Department contract = new Department
            {
                DepartmentDescription = xpoDept.Department.CalculatedPath,
				DepartmentName = xpoDept.Department.Name,
                Description = xpoDept.Department.CalculatedPath,
                FriendlyName = xpoDept.Department.CalculatedPath,
                ID = xpoDept.Department.ID,
                SourceID = xpoDept.Document.ID,
                TargetID = xpoDept.Department.ID
            };

            // A top-level department has no parent, so ParentID stays unset instead of
            // dereferencing null.
            if (xpoDept.Department.Parent != null)
                contract.ParentID = xpoDept.Department.Parent.ID;

            return contract;
        }
    }
}
