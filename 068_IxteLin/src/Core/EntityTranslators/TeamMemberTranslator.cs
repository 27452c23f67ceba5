/*
 * Copies an occurrence team member's person ID, name and department into the TeamMember contract.
 */
using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    public class TeamMemberTranslator
    {
        public static TeamMember ObjectToConract(OblaVo.Bacchus.BusinessObjects.Occurrences.TeamMember from)
        {
            return new TeamMember
            {
                PersonID = from.PersonID,
                PersonName = from.PersonName,
                DepartmentOrganisation = from.DepartmentOrganisation
            };
        }
    }
}
