/*
 * Inserts the WorkloadMetric row with ID 444, whose condition, select, count, title, filter and
 * tooltip texts are the asset activity definition strings in Resources.Workload. Because the ID is
 * explicit, Up runs a Constraints On statement before the Insert and the Off statement after it,
 * with mTableName formatted into each.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
using Constraints = Velnozo.LorbeLia.DBMigrations.Resources.Constraints;
using Workload = Velnozo.LorbeLia.DBMigrations.Resources.Workload;

// ReSharper disable CheckNamespace
namespace Velnozo.LorbeLia.DBMigrations._4_2_2010
// ReSharper restore CheckNamespace
{
    [Migration(20100204144935)]
    public class M20100204144935_AssetActivityItemMetric : Migration
    {
        #region Overrides

        public override void Up()
        {
            // First of three steps, run before the insert writes ID.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // Values line up with columns by position. RegisterViewType, the last column, takes
            // the last literal, and CreatedByPersonID at index 8 takes the third literal.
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
                                    Workload.SAssetActivityDefinitionCondition,
                                    Workload.SAssetActivityDefinitionSelectElement,
                                    Workload.SAssetActivityDefinitionCountElement,
                                    Workload.SAssetActivityDefinitionTitle,
                                    Workload.SAssetActivityDefinitionPersonFilter,
                                    "2",    // QRecords
                                    "10",   // Assets
                                    "1",    // Staff
                                    Workload.SAssetActivityDefinitionTooltip,
                                    "10",   // Assets
                                    "4",    // Only in Dashboard
                                    "2"     // Sys Admin
                                });

            // Last step, reached only when Insert returns normally.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        /// <summary>
        /// No statements, so a rollback keeps row 444.
        /// </summary>
        public override void Down()
        {
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Passed to the insert and to both string.Format calls.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Explicit ID, converted with ToString before the insert.
        /// </summary>
        private int mId = 444;

        #endregion
    }
}
