using System;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices
{
    /// <summary>
    /// Simple POCO POBO example of read only object 
    /// </summary>
    public class PersonObj : BaseObj
    {
        /// <summary>
        /// Copied into each row for display.
        /// </summary>
        public String Name { get; set; }

        public String DepartmentName { get; set; }

        public String JobTitle { get; set; }
    }
}
