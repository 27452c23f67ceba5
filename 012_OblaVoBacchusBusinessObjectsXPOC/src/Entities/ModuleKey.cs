/*
 * Numbered identifiers for modules, with None as 0 and the others counting up from Incidents at 1
 * to Reporting at 17.
 */
using System;
namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities
{
    [Flags]
    public enum ModuleKey
    {
        None = 0,
        Incidents = 1,
        Audits = 2,
        Documents = 3,
        Customers = 4,
        People = 5,
        Suppliers = 6,
        Analysis = 7,
        Admin = 8,
        Workload = 9,
        Equipment = 10,
        Training = 11,
        System = 12,
        Occurrences = 13,
        OccurrencesAnalysis = 14,
        OccurrenceIncidents = 15,
        Invisible = 16,
        Reporting = 17
    }
}
