using System;
using System.Collections.Generic;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices
{
    /// <summary>
    /// Provides access and mutability to a collection of people in a matrix
    /// </summary>
    public interface IPersonCompetencyRequirementCriteria
    {
        /// <summary>
        /// Holds the IDs of the people shown in the matrix.
        /// </summary>
        List<Int32> PeopleList { get; set; }
    }
}
