/*
 * Wraps a lookup list of incident templates in a filterable view. The view holds only entries that
 * pass a comparer on TemplateModule, set to the Audit module value.
 */
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    public class AuditIncidentTemplateFilteredList: CSLA.FilterableCollectionBase
    {

        #region constructors

        public AuditIncidentTemplateFilteredList(BacchusLookupCollectionBase templatesList)
            : base(templatesList)
        {
            SetupFilters();
        }


        #endregion

        #region methods

        private void SetupFilters()
        {

            // The Audit enum member is cast to int, so the comparer tests against its numeric flag
            // value.
            this.Filters.Add(
                new CSLA.BitwiseInComparer(
                    "TemplateModule",
                    (int)Common.IncidentWizardTemplateModule.Audit));

        }

        #endregion

    }
}
