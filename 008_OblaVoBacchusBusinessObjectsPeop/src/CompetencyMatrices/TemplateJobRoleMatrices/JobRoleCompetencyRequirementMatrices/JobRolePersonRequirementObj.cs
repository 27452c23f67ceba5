/*
 * A person's requirement row for the job-role matrix, extended with the PersonID, CompetencyTitle
 * and LevelID that Merge matches against the templates.
 */
using OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.JobRoleCompetencyRequirementMatrices
{
    public class JobRolePersonRequirementObj : PersonRequirementObj
    {
        public int PersonID { get; set; }

        public string JobRoleTitle { get; set; }

        public string CompetencyTitle { get; set; }

        public int LevelID { get; set; }
    }
}
