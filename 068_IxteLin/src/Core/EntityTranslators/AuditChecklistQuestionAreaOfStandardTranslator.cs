/*
 * Maps an audit checklist question's area of standard into its contract, renaming the business
 * object's ID to AreaOfStandardID and copying the standard's name and description.
 */
using OblaVo.Bacchus.BusinessObjects.Audits;

namespace IxteLin.Core.EntityTranslators
{
    public class AuditChecklistQuestionAreaOfStandardTranslator
    {
        internal static Contracts.Data.AuditChecklistQuestionAreaOfStandard ObjectToContract(AuditChecklistQuestionAreaOfStandard boAOS)
        {
            return new Contracts.Data.AuditChecklistQuestionAreaOfStandard
            {
                AreaOfStandardID = boAOS.ID,
                StandardName = boAOS.StandardName,
                StandardDescription = boAOS.StandardDescription
            };
        }
    }
}
