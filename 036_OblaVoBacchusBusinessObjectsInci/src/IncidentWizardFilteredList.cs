/*
 * Wraps a WizardTemplatesList and, from the constructor, adds one bitwise filter that compares
 * each template's WizardModule with the Incidents module key; ObjectByIndex reads List by position
 * and gives null for any entry that is not a WizardTemplate.
 */
using System.Collections.Generic;
using CSLA;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common.Wizards;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    public class IncidentWizardFilteredList : FilterableCollectionBase
    {
        public IncidentWizardFilteredList(WizardTemplatesList wizardTemplatesList)
            : base(wizardTemplatesList)
        {
            SetupFilters();
        }

        private void SetupFilters()
        {
            Filters.Add(new BitwiseInComparer("WizardModule", (int)ModuleKey.Incidents));
        }

        public WizardTemplate ObjectByIndex(int index)
        {
            return List[index] as WizardTemplate;
        }
    }
}
