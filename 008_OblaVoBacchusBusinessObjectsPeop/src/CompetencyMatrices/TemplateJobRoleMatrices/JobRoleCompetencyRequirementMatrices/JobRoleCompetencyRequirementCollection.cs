/*
 * Builds the job-role competency matrix for an explicit list of people, optionally narrowed to
 * chosen job roles. The people IDs filter both the people query and the requirement query, and
 * duplicate people rows are collapsed. Templates are then loaded, and the inherited Merge pairs
 * each person with each template. PeopleList and JobRolesList must not be null, because Any is
 * called on both.
 */
using System;
using OblaVo.CSLAUtils.Session;
using System.Linq;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.JobRoleCompetencyRequirementMatrices
{
    [Serializable()]
    public class JobRoleCompetencyRequirementCollection : JobRoleCompetencyRequirementCollectionBase
    {
        #region Constructor

        private JobRoleCompetencyRequirementCollection()
        {
            AllowSort = true;
            AllowFind = true;
            RegisterToChannel("Person");
        }

        public static JobRoleCompetencyRequirementCollection NewJobRoleCompetencyRequirementCollection()
        {
            return new JobRoleCompetencyRequirementCollection();
        }

        #endregion

        #region Factory Function

        public static JobRoleCompetencyRequirementCollection GetJobRoleCompetencyRequirementCollection(
            CriteriaBase criteria)
        {
            // Returns null if the session hands back a list of another type.
            return Session2.Instance().GetList(criteria) as JobRoleCompetencyRequirementCollection;
        }

        #endregion

        #region Data Access

        protected override void DataPortal_Fetch(object criteria)
        {
            DataPortalFetch((JobRoleCompetencyRequirementCriteria)criteria);
        }

        protected void DataPortalFetch(JobRoleCompetencyRequirementCriteria criteria)
        {
            // With no people chosen the collection stays empty.
            if (!criteria.PeopleList.Any())
                return;
            // Requirement rows for an ID that has no people row are still loaded, but they are
            // never merged, because Merge walks only the people.
            selectPeople = AddWhereClause(selectPeople, " AND Person.ID IN ({0})", criteria.PeopleList);
            selectPersonRequirement = AddWhereClause(selectPersonRequirement,
                " WHERE Person.ID IN ({0}) ORDER by ScheduledDate DESC", criteria.PeopleList);

            var personRequirements = Fetch(selectPersonRequirement, PopulateROJobRolePersonRequirementObj);
            var people = Fetch(selectPeople, PopulateRoPersonObjs);
            // Rows that share an ID collapse to the first one. For example, people rows 5, 5 and 7
            // become 5 and 7, so person 5 gets only one set of items.
            people = people.GroupBy(x => x.ID).Select(g => g.First());

            // Without roles, the templates are not filtered and every one of them is merged.
            if (criteria.JobRolesList.Any())
                selectJobRoleRequirement = AddWhereClause(selectJobRoleRequirement, " WHERE JobRole.ID IN ({0})", criteria.JobRolesList);

            var jobRoleObjects = Fetch(selectJobRoleRequirement, PopulateROMasterJobRoleRequirementObj);

            // Locked is cleared only while Merge adds the items, inside a single update.
            BeginUpdate();
            Locked = false;
            Merge(people, jobRoleObjects, personRequirements);
            Locked = true;
            EndUpdate();
        }

        #endregion
    }
}
