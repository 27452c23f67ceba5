/*
 * Wraps an incident template lookup list in a filtered view whose filter is set up once at
 * construction.
 */
using OblaVo.CommonStructures;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	public class EquipmentIncidentTemplateFilteredList: FilterableCollectionBase
	{
		public EquipmentIncidentTemplateFilteredList(Common.BacchusLookupCollectionBase templatesList) : base (templatesList)
		{
			SetupFilters();
		}

		private void SetupFilters()
		{
			// Matches on the TemplateModule field against the bit mask 32.
			Filters.Add(new BitwiseInComparer("TemplateModule", 32));
		}
	}
}
