/*
 * Maps an occurrence incident cost to an IncidentCost contract, carrying only the cost amount and
 * its category name; any other field of the source is dropped.
 */
using IxteLin.Contracts;
using IxteLin.Contracts.Data;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.BrokenRules;
using OblaVo.Bacchus.BusinessObjects.Core;
using System.Data.SqlClient;
using System.Linq;
using CSLA;

namespace IxteLin.Core.EntityTranslators
{
    public class IncidentCostTranslator
    {
        public static IncidentCost ObjectToContract(OccurrenceIncidentCost from)
        {
            return new IncidentCost()
            {
                Cost = from.Cost,
                CostCategoryName = from.CostCategoryName
            };
        }
    }
}
