/*
 * Narrows a wizard templates list to the entries matched by a comparer on WizardModule with the
 * Audit module value. It also gives typed access to the filtered items.
 */
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common.Wizards;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    public class AuditIncidentWizardFilteredList : CSLA.FilterableCollectionBase
    {

        #region constructors

        public AuditIncidentWizardFilteredList(WizardTemplatesList wizardTemplatesList)
            : base(wizardTemplatesList)
        {
            SetupFilters();
        }

        #endregion

        #region methods

        private void SetupFilters()
        {

            this.Filters.Add(
                new CSLA.BitwiseInComparer("WizardModule",
                    (int)Common.IncidentWizardTemplateModule.Audit));

        }

        /// <summary>
        /// Returns null rather than throwing when the item at index is not a WizardTemplate.
        /// </summary>
        public WizardTemplate ObjectByIndex(int index)
        {
            return this.List[index] as WizardTemplate;
        }

        #endregion

    }
}
