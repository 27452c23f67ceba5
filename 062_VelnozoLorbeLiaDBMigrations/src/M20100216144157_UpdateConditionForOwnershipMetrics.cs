/*
 * Overwrites the Condition column of five WorkloadMetric rows, IDs 440 to 444, with resource texts
 * by routing each pair through UpdateCondition; Down is empty, so the old conditions are not
 * restored.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// Updates the conditions of the ownership metrics
    /// </summary>
    [Migration(20100216144157)]
    public class M20100216144157_UpdateConditionForOwnershipMetrics : Migration
    {
        string mTableName = "WorkloadMetric";

        /// <summary>
        /// Runs one way migration script
        /// </summary>
        public override void Down()
        {
            
        }

        /// <summary>
        /// Updates the conditions
        /// </summary>
        public override void Up()
        {
            // Row 440 also had its Condition set by migration 20100215140206, and this later
            // migration overwrites that value.
            UpdateCondition(Resources.Workload.SDocumentChangeRequestOwnerCondition, 440);
            UpdateCondition(Resources.Workload.SCustomerAccountManagerCondition, 441);
            UpdateCondition(Resources.Workload.SSupplierAccountManagerCondition, 442);
            UpdateCondition(Resources.Workload.SAssetOwnershipCondition, 443);
            UpdateCondition(Resources.Workload.SAssetActivityDefinitionCondition, 444);
        }

        /// <summary>
        /// Builds the filter from the id, so id 442 gives "ID = 442" and only that row changes.
        /// </summary>
        private void UpdateCondition(string condition, int id)
        {
            Database.Update(mTableName,
                new string[] { "Condition" },
                new string[] { condition },
                string.Format("ID = {0}", id));
        }
    }
}
