/*
 * Criteria for the two job-role matrix fetches. A generic base carries the job-role IDs and ties
 * the criteria to its collection type. The standard criteria adds person IDs, and the admin
 * criteria holds only roles. An empty role list means no role filter in either fetch.
 */
using System;
using System.Collections.Generic;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.JobRoleCompetencyRequirementMatrices
{
    [Serializable]
    public class JobRoleCompetencyRequirementBaseCriteria<T> : CompetencyMatrixCriteria<T>
        where T : JobRoleCompetencyRequirementCollectionBase
    {
        /// <summary>
        /// The caller's list object itself is kept, not a copy.
        /// </summary>
        public List<int> JobRolesList { get; private set; }

        #region Constructors

        public JobRoleCompetencyRequirementBaseCriteria(List<int> jobRolesList)
        {
            JobRolesList = jobRolesList;
        }

        #endregion
    }

    [Serializable]
    public class JobRoleCompetencyRequirementCriteria : JobRoleCompetencyRequirementBaseCriteria<JobRoleCompetencyRequirementCollection>
    {
        /// <summary>
        /// An empty list makes the fetch return without adding items.
        /// </summary>
        public List<int> PeopleList { get; private set; }

        #region Constructors

        public JobRoleCompetencyRequirementCriteria(List<int> peopleList,
            List<int> jobRolesList) : base(jobRolesList)
        {
            PeopleList = peopleList;
        }

        /// <summary>
        /// Hides the base property with a read-only view of the same list.
        /// </summary>
        public new List<int> JobRolesList
        {
            get { return base.JobRolesList; }
        }
        #endregion
    }

    [Serializable]
    public class AdminJobRoleCompetencyRequirementCriteria : JobRoleCompetencyRequirementBaseCriteria<AdminJobRoleCompetencyRequirementCollection>
    {
        #region Constructors

        public AdminJobRoleCompetencyRequirementCriteria(List<int> jobRolesList) : base(
            jobRolesList)
        {}

        /// <summary>
        /// Same read-only view of the base list as in the standard criteria.
        /// </summary>
        public new List<int> JobRolesList
        {
            get { return base.JobRolesList; }
        }
        #endregion
    }
}
