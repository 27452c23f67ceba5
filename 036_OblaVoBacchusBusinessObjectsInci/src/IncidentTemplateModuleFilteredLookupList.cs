/*
 * Wraps an IncidentTemplateLookupList in a filterable view whose single filter applies a CSLA
 * bitwise comparison of each item's TemplateModule against 1.
 */
namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    using System;
    using CSLA;
    using System.ComponentModel;
    using OblaVo.Bacchus.BusinessObjects.Common;

    [Serializable()]
    public class IncidentTemplateModuleFilteredLookupList : FilterableCollectionBase
    {
        public IncidentTemplateModuleFilteredLookupList(IncidentTemplateLookupList incidentTemplates)
            : base(incidentTemplates)
        { SetupFilters(); }


        private void SetupFilters()
        {
            // The filter is added once, from the constructor. The view is built on the list that
            // was passed to the constructor.
            Filters.Add(new CSLA.BitwiseInComparer("TemplateModule", 1));
        }
    }
}
