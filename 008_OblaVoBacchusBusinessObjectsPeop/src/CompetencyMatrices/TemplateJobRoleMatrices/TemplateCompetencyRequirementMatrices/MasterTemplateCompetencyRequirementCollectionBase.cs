/*
 * Base for the competency-template matrix collections. Derived fetches use the query strings and
 * reader mappers here. Merge crosses every person with every template level row, adds one item per
 * pair and then computes ranking scores. Unlike the job-role base, it matches on the template
 * Title and prefers the requirement row that also matches both competency and level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.TemplateCompetencyRequirementMatrices
{
    [Serializable()]
    public abstract class MasterTemplateCompetencyRequirementCollectionBase : MasterCollectionBase
    {
        /// <summary>
        /// For each pair, Merge gathers the person's rows whose Title equals the template's Title.
        /// If one of them also has the template's CompetencyTitle and LevelID, that row is passed
        /// on; otherwise the first title match is used, or null when none exists. For example, with
        /// title A rows for one competency at level 1 and then level 2, template A at level 2 gets
        /// the level-2 row with reqFound true. Template A at level 3 gets the level-1 row with
        /// reqFound false.
        /// </summary>
        protected void Merge(IEnumerable<PersonObj> personObjs,
            IEnumerable<PersonCompetencyTemplateLevelObj> competencyTemplateRequirementObjs,
            IEnumerable<MasterCompetencyTemplatePersonRequirementObj> personRequirementObjs)
        {
            foreach (var person in personObjs)
            {
                foreach (var template in competencyTemplateRequirementObjs)
                {
                    var resultList = personRequirementObjs.Where(p => p.Title == template.Title && p.PersonID == person.ID).ToList();
                    var reqFound = resultList.Any(p => p.CompetencyTitle == template.CompetencyTitle && p.LevelID == template.LevelID);
                    MasterCompetencyTemplatePersonRequirementObj requirement;

                    if (reqFound)
                        requirement = resultList.FirstOrDefault(p => p.CompetencyTitle == template.CompetencyTitle && p.LevelID == template.LevelID);
                    else
                        requirement = resultList.FirstOrDefault();

                    AddPersonCompetencyRequirementItem(person, template, requirement, reqFound);
                }
            }

            // Runs once, after all pairs have been added.
            CalculateRankingScores();
        }

        private void AddPersonCompetencyRequirementItem(PersonObj person,
            PersonCompetencyTemplateLevelObj template,
            MasterCompetencyTemplatePersonRequirementObj requirement, bool reqUnderThisCompetency)
        {
            List.Add(MasterTemplateCompetencyRequirementItem.CreateTemplateCompetencyRequirementItem(person, template, requirement, reqUnderThisCompetency));
        }

        /// <summary>
        /// The inherited mapper fills the common fields. The query must also supply the PersonID,
        /// LevelID and CompetencyTitle columns.
        /// </summary>
        protected MasterCompetencyTemplatePersonRequirementObj PopulateROMasterCompetencyTemplatePersonRequirementObj(SafeDataReader reader)
        {
            var obj = PopulateRoPersonRequirementObjs<MasterCompetencyTemplatePersonRequirementObj>(reader);
            obj.PersonID = reader.GetInt32("PersonID");
            obj.LevelID = reader.GetInt32("LevelID");
            obj.CompetencyTitle = reader.GetString("CompetencyTitle");

            return obj;
        }

        protected PersonCompetencyTemplateLevelObj PopulateROPersonCompetencyTemplateLevelObj(SafeDataReader reader)
        {
            return new PersonCompetencyTemplateLevelObj
            {
                CompetencyTemplateRequirementID = reader.GetInt32("CompetencyTemplateRequirementID"),
                LevelID = reader.GetInt32("LevelID"),
                Title = reader.GetString("Title"),
                CompetencyTitle = reader.GetString("CompetencyTitle"),
                LevelName = reader.GetString("LevelName")
            };
        }

        /// <summary>
        /// Each instance has its own copy of these query texts, so derived fetches can swap in
        /// narrowed versions.
        /// </summary>
        protected string selectPeople = MatricesQueries.selectPeople;
        protected string selectPersonRequirement = MatricesQueries.selectPersonRequirementForMasterCompetencyTemplateMatrix;
        protected string selectMasterCompetencyTemplateRequirements = MatricesQueries.selectMasterCompetencyTemplateRequirements;
    }

    /// <summary>
    /// One competency-template requirement at a given level.
    /// PopulateROPersonCompetencyTemplateLevelObj reads it from the query, and Merge matches it by
    /// Title, CompetencyTitle and LevelID.
    /// </summary>
    public class PersonCompetencyTemplateLevelObj : BaseObj
    {
        public int CompetencyTemplateRequirementID { get; set; }
        public int LevelID { get; set; }
        public string Title { get; set; }
        public string CompetencyTitle { get; set; }
        public string LevelName { get; set; }
    }
}
