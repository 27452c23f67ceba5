/*
 * Builds the admin job-role competency matrix. It finds the people in the chosen job roles, loads
 * their requirement records and the job-role requirement templates, then passes all three to the
 * inherited Merge, which adds one item per person and template. Loading runs through the data
 * portal with an AdminJobRoleCompetencyRequirementCriteria, while
 * NewAdminJobRoleCompetencyRequirementCollection returns an empty list instead.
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
    public class AdminJobRoleCompetencyRequirementCollection : JobRoleCompetencyRequirementCollectionBase
    {
        #region Constructor

        private AdminJobRoleCompetencyRequirementCollection()
        {
            AllowSort = true;
            AllowFind = true;
            RegisterToChannel("Person");
        }

        public static AdminJobRoleCompetencyRequirementCollection NewAdminJobRoleCompetencyRequirementCollection()
        {
            return new AdminJobRoleCompetencyRequirementCollection();
        }

        #endregion

        #region Factory Function

        public static AdminJobRoleCompetencyRequirementCollection GetAdminJobRoleCompetencyRequirementCollection(
            CriteriaBase criteria)
        {
            // Because "as" is used, this returns null when the session hands back a list of
            // another type.
            return Session2.Instance().GetList(criteria) as AdminJobRoleCompetencyRequirementCollection;
        }

        #endregion

        #region Data Access

        protected override void DataPortal_Fetch(object criteria)
        {
            DataPortalFetch((AdminJobRoleCompetencyRequirementCriteria)criteria);
        }

        protected void DataPortalFetch(AdminJobRoleCompetencyRequirementCriteria criteria)
        {
            // People are filtered to the chosen job roles; with an empty role list no role
            // filter is applied.
            if (criteria.JobRolesList.Count > 0)
                selectPeople = AddWhereClause(selectPeople, " AND xPersonJobRole.JobRoleID IN  ({0})", criteria.JobRolesList);

            // If no people are found, no other query runs and the collection stays empty.
            var people = Fetch(selectPeople, PopulateRoPersonObjs);

            if (people.Any())
            {
                // The requirement query is narrowed to the IDs just fetched and asks for the
                // newest ScheduledDate first. For each person, Merge takes the first row with a
                // matching title.
                selectPersonRequirement = AddWhereClause(selectPersonRequirement,
                    " WHERE Person.ID IN ({0}) ORDER by ScheduledDate DESC", people.Select(p => p.ID).ToList());

                var personRequirements = Fetch(selectPersonRequirement, PopulateROJobRolePersonRequirementObj);
                // With no roles chosen, the template query stays unfiltered, so each person gets
                // an item for every template it returns.
                if (criteria.JobRolesList.Count > 0)
                    selectJobRoleRequirement = AddWhereClause(selectJobRoleRequirement, " WHERE JobRole.ID IN ({0})", criteria.JobRolesList);

                var jobRoleObjects = Fetch(selectJobRoleRequirement, PopulateROMasterJobRoleRequirementObj);

                // All items are added in this one update. For example, 3 people and 4 template
                // rows give 12 items.
                BeginUpdate();
                Locked = false;
                Merge(people, jobRoleObjects, personRequirements);
                Locked = true;
                EndUpdate();
            }
        }

        #endregion
    }
}
