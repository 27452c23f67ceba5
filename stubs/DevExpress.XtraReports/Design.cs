// Stands in for DevExpress XtraReports' designer attributes and localized strings
// (DevExpress.XtraReports.Design, DevExpress.XtraReports.Localization), written from the calls this
// product makes: the property-grid category of a report control's property.
using System.ComponentModel;
using DevExpress.XtraReports.Localization;

namespace DevExpress.XtraReports.Localization
{
    /// <summary>
    /// Names of the report designer's strings; a Cat... name is a property-grid category.
    /// </summary>
    public enum ReportStringId
    {
        CatData
    }
}

namespace DevExpress.XtraReports.Design
{
    /// <summary>
    /// Places a property in the category a ReportStringId names (CatData shows as "Data").
    /// </summary>
    public class SRCategoryAttribute : CategoryAttribute
    {
        public SRCategoryAttribute(ReportStringId id)
            : base(id.ToString())
        {
        }

        protected override string GetLocalizedString(string value)
        {
            return value.StartsWith("Cat") ? value.Substring(3) : value;
        }
    }
}
