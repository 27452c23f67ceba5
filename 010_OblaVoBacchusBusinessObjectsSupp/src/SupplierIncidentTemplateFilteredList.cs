using System.ComponentModel.Design;

using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;


// Filtered collection to filter the wizards and templates by modules
//    used in relation to Incidents
// Is a filtered collection to reduce the amount of code that needed to be developed
namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    /// <summary>
    /// Template list restricted by a bitwise test of TemplateModule against module flag 8.
    /// </summary>
    public class SupplierIncidentTemplateFilteredList : FilterableCollectionBase
    {
        public SupplierIncidentTemplateFilteredList(BacchusLookupCollectionBase templatesList)
            : base(templatesList)
        {
            this.SetupFilters();
        }

        private void SetupFilters()
        {
            // A template is kept when its TemplateModule bits satisfy the bitwise comparison with
            // 8.
            this.Filters.Add(new BitwiseInComparer("TemplateModule", 8));
        }
    }
}
