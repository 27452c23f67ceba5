using System.Collections.Generic;
using CSLA;
using System.ComponentModel;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Legacy
{
    /// <summary>
    /// Represents a filtered list of Occurrence CAPA Templates
    /// </summary>
    public class OccurrenceFilteredCAPATemplatesList : FilterableCollectionBase
    {
        #region Constructors
        /// <summary>
        /// Creates a new instance of OccurrenceFilteredCAPATemplatesList
        /// </summary>
        /// <param name="templatesList">List on which to filter</param>
        public OccurrenceFilteredCAPATemplatesList(IBindingList templatesList)
            : base(templatesList)
        {
            // Filters are added in the constructor so the list is filtered from the moment it is
            // created.
            SetupFilters();
        }
        #endregion

        #region Private Functions
        private void SetupFilters()
        {
            // Keeps only templates whose TemplateModule has bit value 64 set.
            Filters.Add(new BitwiseInComparer("TemplateModule", 64));
        }
        #endregion
    }

    /// <summary>
    /// Represents a filtered list of Occurrence CAPA Wizards
    /// </summary>
    public class OccurrenceFilteredCAPAWizardsList : FilterableCollectionBase
    {
        #region Constructors
        /// <summary>
        /// Creates a new instance of OccurrenceFilteredCAPAWizardsList
        /// </summary>
        /// <param name="templatesList">List on which to filter</param>
        public OccurrenceFilteredCAPAWizardsList(IBindingList templatesList)
            : base(templatesList)
        {
            SetupFilters();
        }
        #endregion

        #region Private Functions
        private void SetupFilters()
        {
            // Keeps only wizards whose WizardModule has bit value 64 set, the same mask as the
            // templates list.
            Filters.Add(new BitwiseInComparer("WizardModule", 64));
        }
        #endregion
    }

}
