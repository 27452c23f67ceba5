/*
 * One job-role requirement template row. Merge pairs it with every person and matches on
 * RequirementTitle, CompetencyTitle and LevelID.
 */
namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.JobRoleCompetencyRequirementMatrices
{
    public class MasterJobRoleRequirementObj : BaseObj
    {
        public int JobRoleRequirementID { get; set; }

        public string JobRoleTitle { get; set; }

        public string RequirementTitle { get; set; }

        public int LevelID { get; set; }

        public string CompetencyTitle { get; set; }

        public string LevelName { get; set; }
    }
}
