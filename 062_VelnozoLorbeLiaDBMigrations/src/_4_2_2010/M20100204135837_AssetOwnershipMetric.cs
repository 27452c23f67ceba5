/*
 * Adds an asset ownership entry to the WorkloadMetric table with explicit ID 443. Up wraps one
 * Insert in the On and Off statements from Constraints, each formatted with the table name. The
 * row's text columns are pulled from Resources.Workload, and its code columns are literals.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
using Constraints = Velnozo.LorbeLia.DBMigrations.Resources.Constraints;
using Workload = Velnozo.LorbeLia.DBMigrations.Resources.Workload;

// ReSharper disable CheckNamespace
namespace Velnozo.LorbeLia.DBMigrations._4_2_2010
// ReSharper restore CheckNamespace
{
    [Migration(20100204135837)]
    public class M20100204135837_AssetOwnershipMetric : Migration
    {
        #region Overrides

        public override void Up()
        {
            // Needed before the insert, because the insert names the ID column.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // The column array and value array must stay the same length and order. Insert maps
            // each name to the value at the same index, so ModuleKey and ContextModuleKey both
            // receive the same literal here.
            Database.Insert(mTableName,
                            new[]
                                {
                                    "ID",
                                    "Condition",
                                    "SelectElement",
                                    "CountElement",
                                    "Title",
                                    "PersonFilter",
                                    "WorkloadMetricType",
                                    "ModuleKey",
                                    "CreatedByPersonID",
                                    "ToolTip",
                                    "ContextModuleKey",
                                    "Availability",
                                    "RegisterViewType"
                                },
                            new[]
                                {
                                    mId.ToString(),
                                    Workload.SAssetOwnershipCondition,
                                    Workload.SAssetOwnershipSelectElement,
                                    Workload.SAssetOwnershipCountElement,
                                    Workload.SAssetOwnershipTitle,
                                    Workload.SAssetOwnershipPersonFilter,
                                    "2",    // QRecords
                                    "10",   // Assets
                                    "1",    // Staff
                                    Workload.SAssetOwnershipTooltip,
                                    "10",   // Assets
                                    "4",    // Only in Dashboard
                                    "1"     // Desktop
                                });

            // Matches the On statement above. If Insert throws, this line does not run.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        /// <summary>
        /// Empty, so rolling back leaves row 443.
        /// </summary>
        public override void Down()
        {
        }

        #endregion

        #region Private Members

        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Fixed key for this row. Running Up twice would attempt to insert 443 again.
        /// </summary>
        private int mId = 443;

        #endregion
    }
}
