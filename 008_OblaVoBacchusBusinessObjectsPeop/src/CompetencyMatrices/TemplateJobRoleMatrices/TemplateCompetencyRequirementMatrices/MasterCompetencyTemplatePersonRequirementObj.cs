/*
 * Adds the person, level and competency title to a person requirement row;
 * PopulateRoPersonRequirementObjs leaves these three for the caller to set.
 */
namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.TemplateCompetencyRequirementMatrices
{
    using OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices;
    public class MasterCompetencyTemplatePersonRequirementObj : PersonRequirementObj
    {
        public int PersonID { get; set; }
        public int LevelID { get; set; }
        public string CompetencyTitle { get; set; }
    }
}
