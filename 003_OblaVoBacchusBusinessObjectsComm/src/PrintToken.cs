/*
 * Plain data holders for a print request: template ID and type, criteria text, selected IDs or
 * ID/number pairs, sort properties, and whether to include the base template.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public class PrintToken
    {
        public int TemplateId { get; set; }
        public ReportType TemplateType { get; set; }
        public string Criteria { get; set; }

        /// <summary>
        /// These list properties are not initialized, so they are null until assigned.
        /// </summary>
        public List<int> SelectionIds { get; set; }
        public bool IncludeBaseTemplate { get; set; }
        public List<PrintTokenSort> SortProperties { get; set; }
        public List<PrintTokenIdNumber> SelectionIdNumbers { get; set; }
    }

    public sealed class PrintTokenIdNumber
    {
        public string Number { get; set; }
        public int Id { get; set; }
    }

    public sealed class PrintTokenSort
    {
        public string SortByPropertyName { get; set; }
        public int SortByDirection { get; set; }

    }
}
