using OblaVo.Bacchus.BusinessObjects.Documents;
using Contract = IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    /// <summary>
    /// Maps a document's related department to its contract; ID is the department's.
    /// </summary>
    public class DepartmentTranslator
    {
        /// <summary>
        /// ID takes DepartmentID, not the link row's own ID, so the contract names the department.
        /// SourceID and TargetID keep the link's ends.
        /// </summary>
        public static Contract.Department ObjectToContract(DocumentRelatedDepartment bo)
        {
            return new Contract.Department
            {
                DepartmentDescription = bo.DepartmentDescription,
                DepartmentName = bo.DepartmentName,
                Description = bo.Description,
                FriendlyName = bo.FriendlyName,
                ID = bo.DepartmentID,
                SourceID = bo.SourceID,
                TargetID = bo.TargetID
            };
        }
    }
}
