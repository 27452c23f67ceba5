using System.Collections.Generic;
using System.ComponentModel.Design;

using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common.Wizards;

// Filtered collection to filter the wizards and templates by modules
//    used in relation to Incidents
// Is a filtered collection to reduce the amount of code that needed to be developed
namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    /// <summary>
    /// Wizard list restricted by a bitwise test of WizardModule against module flag 8, the same
    /// flag used for templates.
    /// </summary>
    public class SupplierIncidentWizardFilteredList : FilterableCollectionBase
    {
        public SupplierIncidentWizardFilteredList(WizardTemplatesList wizardTemplatesList):base(wizardTemplatesList)
        {
            this.SetupFilters();
        }

        private void SetupFilters()
        {
            this.Filters.Add(new BitwiseInComparer("WizardModule", 8));
        }

        /// <summary>
        /// Returns null when the item at that index is not a WizardTemplate.
        /// </summary>
        public WizardTemplate ObjectByIndex(int index)
        {
            return List[index] as WizardTemplate;
        }
    }
}
