/*
 * Wraps a wizard template list in a filtered view that keeps only templates whose WizardModule
 * bits include the Equipment incident module, with typed lookup by index.
 */
using System;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common.Wizards;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	[Serializable]
	public class EquipmentIncidentWizardFilteredList : FilterableCollectionBase
	{
		public EquipmentIncidentWizardFilteredList(WizardTemplatesList wizardTemplatesList) : base(wizardTemplatesList)
		{
			SetupFilters();
		}

		private void SetupFilters()
		{
			Filters.Add(new BitwiseInComparer("WizardModule", (int)Common.IncidentWizardTemplateModule.Equipment));
		}

		public WizardTemplate ObjectByIndex(int index)
		{
			return List[index] as WizardTemplate;
		}
	}
}
