/*
 * Converts occurrence operational data sets between business objects and contracts in both
 * directions. Reading starts at `GetContracts`, which maps each set through `ToContract`; that
 * method casts the type enum and rebuilds the annual data points. Writing starts at `Upsert`,
 * which loads the set by ID or creates a new one of the contract's type. It then copies the name
 * and description, merges data points by year and saves. If the save fails, the result carries the
 * collected broken rules instead of saved data.
 */
using IxteLin.Contracts.Contracts.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxteLin.Core.EntityTranslators
{
    public static class OccurrenceOperationalDataSetExtensions
    {
        public static OccurrenceOperationalDataSet[] GetContracts(this OblaVo.Bacchus.BusinessObjects.OccurrenceAnalysis.OccurrenceOperationalDataSetList source)
        {
            return source.Select(ds => ds.ToContract())
                .ToArray();
        }

        private static OccurrenceOperationalDataSet ToContract(this OblaVo.Bacchus.BusinessObjects.OccurrenceAnalysis.OccurrenceOperationalDataSet bo)
        {
            return new OccurrenceOperationalDataSet
            {
                ID = bo.ID,
                Name = bo.Name,
                Description = bo.Description,
                DataSetType = bo.DataSetType.ConvertType(),
                DataPoints = bo.DataPoints.ConvertDataPoints()
            };
        }

        private static OccurrenceOperationalDataSetType ConvertType(this OblaVo.Bacchus.BusinessObjects.OccurrenceAnalysis.OccurrenceOperationalDataSetType dataSetType)
        {
            // The cast goes by underlying numeric value, so both enums must keep matching numbers.
            // A value with no match passes through unchecked.
            return (OccurrenceOperationalDataSetType)dataSetType;
        }

        private static AnnualDataPoint[] ConvertDataPoints(this IEnumerable<OblaVo.Bacchus.BusinessObjects.OccurrenceAnalysis.AnnualDataPoint> collection)
        {
            return collection.Select(p => new AnnualDataPoint
            {
                ID = p.ID,
                Year = p.Year,
                DataItems = p.DataItems,
                Total = p.Total
            }).ToArray();
        }


        public static OccurrenceOperationalDataSet Upsert(this OccurrenceOperationalDataSet contract)
        {
            List<Contracts.Data.BrokenRule> brokenRules = new List<Contracts.Data.BrokenRule>();
            // An ID above zero loads the existing set, while zero or a negative ID creates a new
            // one. `DataSetType` is read only on creation, so an existing set keeps its stored
            // type.
            var bo = contract.ID > 0 ?
                OblaVo.Bacchus.BusinessObjects.OccurrenceAnalysis.OccurrenceOperationalDataSet.GetOccurrenceOperationalDataSet(contract.ID) :
                OblaVo.Bacchus.BusinessObjects.OccurrenceAnalysis.OccurrenceOperationalDataSet.NewOccurrenceOperationalDataSet((OblaVo.Bacchus.BusinessObjects.OccurrenceAnalysis.OccurrenceOperationalDataSetType)contract.DataSetType);

            bo.Name = contract.Name;
            bo.Description = contract.Description;
            bo.DataPoints.Upsert(contract.DataPoints);
            OblaVo.Bacchus.BusinessObjects.OccurrenceAnalysis.OccurrenceOperationalDataSet savedBO = null;

            try
            {
                // If `Save` throws, `savedBO` stays null. The business object's broken rules are
                // gathered first, then the exception message is added as one `Error` rule.
                savedBO = bo.Save();
            }
            catch (Exception ex)
            {
                brokenRules.AddRange(bo.BrokenRulesCollection.Select(BrokenRulesTranslator.ObjectToContract));
                brokenRules.Add(new Contracts.Data.BrokenRule { Description = ex.Message, Severity = Contracts.Data.BrokenRuleSeverity.Error });
            }

            // On failure the caller gets a blank contract whose only content is the broken rules.
            // `BrokenRulesCollection` is left unset when nothing failed.
            var result = savedBO != null ? savedBO.ToContract() : new IxteLin.Contracts.Contracts.Data.OccurrenceOperationalDataSet();
            if (brokenRules.Count > 0)
            {
                result.BrokenRulesCollection = brokenRules.ToArray();
            }

            return result;
        }

        /// <summary>
        /// Merges by `Year`. Each contract year updates the matching point, or adds a new one if
        /// none matches. Stored years missing from the contract are zeroed, not removed. For
        /// example, stored years A and B with contract years B and C update B, add C and set every
        /// item of A to 0.
        /// </summary>
        private static void Upsert(this OblaVo.Bacchus.BusinessObjects.OccurrenceAnalysis.AnnualDataPointCollection collection,
            IEnumerable<AnnualDataPoint> contract)
        {
            List<int> updatedYears = new List<int>();
            foreach (var point in contract)
            {
                var item = collection.FirstOrDefault(p => p.Year == point.Year) ?? collection.AddNewAnnualDataPoint(point.Year);
                // Only indices below the contract array's length are written, so any extra items
                // in a stored point keep their old values.
                for (int i = 0; i < point.DataItems.Length; i++)
                {
                    item.SetDataItem(i, point.DataItems[i]);
                }
                updatedYears.Add(point.Year);
            }

            foreach (var annualDataPoint in collection.Where(c => !updatedYears.Contains(c.Year)))
            {
                // Zeroing writes straight into the `DataItems` array instead of going through
                // `SetDataItem` as the update loop does.
                for (int i = 0; i < annualDataPoint.DataItems.Length; i++)
                {
                    annualDataPoint.DataItems[i] = 0;
                }
            }
        }
    }
}
