/*
 * Criteria for the non-admin master template collection, adding a list of person IDs to the level
 * IDs. Either list may be empty, which the fetch treats as no filter.
 */
using System;
using CSLA;
using System.Collections.Generic;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.TemplateCompetencyRequirementMatrices
{

    [Serializable]
    public class MasterTemplateCompetencyRequirementCriteria : MasterTemplateCompetencyRequirementBaseCriteria<MasterTemplateCompetencyRequirementCollection>
    {
        public List<int> PeopleList { get; private set; }

        public MasterTemplateCompetencyRequirementCriteria(List<int> peopleList, List<int> competenciesLevelList) : base(competenciesLevelList)
        {
            PeopleList = peopleList;
        }
        /// <summary>
        /// Returns the base list unchanged.
        /// </summary>
        public List<int> CompetenciesLevelList
        {
            get { return base.CompetenciesLevelList; }
        }
    }
}
