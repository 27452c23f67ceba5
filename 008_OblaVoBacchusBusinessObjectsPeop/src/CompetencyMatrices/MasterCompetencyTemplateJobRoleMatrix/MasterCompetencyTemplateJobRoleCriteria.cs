using System;
using System.Collections.Generic;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.MasterCompetencyTemplateJobRoleMatrix
{
    /// <summary>
    /// This is a read only object that is used to perform the criteria
    /// for the fetch operation. It has been extended to be an
    /// exact clone of the <see cref="CompetencyMatrixCriteria{T}"/> class
    /// thus giving access to the XML serialisation and deserialisation 
    /// helper methods for free.
    /// </summary>
    [Serializable]
    public class MasterCompetencyTemplateJobRoleCriteria : CompetencyMatrixCriteria<MasterCompetencyTemplateJobRoleCollection>
    {
        #region properties

        /// <summary>
        /// The IDs are formatted into the IN clause of the fetch queries, so an empty list gives
        /// "IN ()".
        /// </summary>
        public List<int> JobRoleList { get; private set; }
        
        #endregion

        #region constructor

        /// <summary>
        /// This constructor simply enforces the use of the data members.
        /// </summary>
        public MasterCompetencyTemplateJobRoleCriteria(List<int> jobRoleList)
        {
            // The list is stored by reference, so later changes by the caller show in the fetch.
            JobRoleList = jobRoleList;
        }

        #endregion
    }
}
