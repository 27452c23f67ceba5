/*
 * Carries the competency template level IDs that both master template collections filter by; T
 * ties the criteria to the collection type it fetches.
 */
namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.TemplateCompetencyRequirementMatrices
{
    using System;
    using System.Collections.Generic;
    using CSLA;

    [Serializable]
    public class MasterTemplateCompetencyRequirementBaseCriteria<T> : CompetencyMatrixCriteria<T> where T : MasterTemplateCompetencyRequirementCollectionBase

    {
        public List<int> CompetenciesLevelList { get; private set; }
        public MasterTemplateCompetencyRequirementBaseCriteria(List<int> competenciesLevelList)
        {
            CompetenciesLevelList = competenciesLevelList;
        }
    }
}
