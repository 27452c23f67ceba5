/*
 * Shared base for both job-role matrix collections. Derived fetches narrow the protected query
 * strings and read rows through the mappers here. They then call Merge, which crosses every person
 * with every job-role requirement template, adds one item per pair and finally computes ranking
 * scores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.JobRoleCompetencyRequirementMatrices
{
    [Serializable()]
    public abstract class JobRoleCompetencyRequirementCollectionBase : MasterCollectionBase
    {
        /// <summary>
        /// For each person and template, Merge gathers the person's rows whose Title equals the
        /// template's RequirementTitle. reqFound says whether any of those rows also has the
        /// template's CompetencyTitle and LevelID, but the row passed on is simply the first one
        /// with that title. For example, if person 12 has title A rows for competency C at level 1
        /// and then at level 2, template A/C/level 2 gets reqFound true together with the level-1
        /// row. When no title matches, null and false are passed. The work grows as people ×
        /// templates × requirement rows.
        /// </summary>
        protected void Merge(IEnumerable<PersonObj> personObjs, IEnumerable<MasterJobRoleRequirementObj> jobRoleRequirementObjs,
            IEnumerable<JobRolePersonRequirementObj> personRequirementObjs)
        {
            foreach (var person in personObjs)
            {
                foreach (var jobRole in jobRoleRequirementObjs)
                {
                    var resultList = personRequirementObjs.Where(
                        p =>
                            p.Title == jobRole.RequirementTitle && p.PersonID == person.ID).ToList();
                    var reqFound = resultList.Any(p => p.CompetencyTitle == jobRole.CompetencyTitle && p.LevelID == jobRole.LevelID);
                    JobRolePersonRequirementObj requirement = resultList.FirstOrDefault();

                    AddPersonCompetencyRequirementItem(person, jobRole, requirement, reqFound);
                }
            }

            // Runs once, after every item has been added.
            CalculateRankingScores();
        }

        private void AddPersonCompetencyRequirementItem(PersonObj person, MasterJobRoleRequirementObj template,
            JobRolePersonRequirementObj requirement, bool reqUnderThisCompetency)
        {
            List.Add(JobRoleCompetencyRequirementItem.CreateJobRoleRequirementItem(person, template, requirement, reqUnderThisCompetency));
        }

        /// <summary>
        /// The inherited mapper fills the common fields. The query must also return the PersonID,
        /// JobRoleTitle, CompetencyTitle and LevelID columns.
        /// </summary>
        protected JobRolePersonRequirementObj PopulateROJobRolePersonRequirementObj(SafeDataReader reader)
        {
            var obj = PopulateRoPersonRequirementObjs<JobRolePersonRequirementObj>(reader);
            obj.PersonID = reader.GetInt32("PersonID");
            obj.JobRoleTitle = reader.GetString("JobRoleTitle");
            obj.CompetencyTitle = reader.GetString("CompetencyTitle");
            obj.LevelID = reader.GetInt32("LevelID");

            return obj;
        }

        /// <summary>
        /// Every column named here must be present in the template query's result.
        /// </summary>
        protected MasterJobRoleRequirementObj PopulateROMasterJobRoleRequirementObj(SafeDataReader reader)
        {
            return new MasterJobRoleRequirementObj
            {
                JobRoleRequirementID = reader.GetInt32("JobRoleRequirementID"),
                JobRoleTitle = reader.GetString("JobRoleTitle"),
                RequirementTitle = reader.GetString("RequirementTitle"),
                LevelID = reader.GetInt32("LevelID"),
                CompetencyTitle = reader.GetString("CompetencyTitle"),
                LevelName = reader.GetString("LevelName")
            };
        }

        /// <summary>
        /// Each instance starts with these query texts from MatricesQueries, and the derived
        /// fetches overwrite them with narrowed versions.
        /// </summary>
        protected string selectPeople = MatricesQueries.selectPeopleForJobRoleMatrix;
        protected string selectPersonRequirement = MatricesQueries.selectPersonRequirementForJobRoleMatrix;
        protected string selectJobRoleRequirement = MatricesQueries.selectJobRoleRequirement;
    }
}
