/*
 * Registers a supplier account manager metric in WorkloadMetric under the fixed ID 442. Text
 * values for condition, select, count, title, filter and tooltip come from Resources.Workload, and
 * the numeric codes are literals sent as strings. Up executes the Constraints On statement,
 * inserts the row with its explicit ID, then executes the Off statement, both statements formatted
 * with mTableName.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
using Constraints = Velnozo.LorbeLia.DBMigrations.Resources.Constraints;
using Workload = Velnozo.LorbeLia.DBMigrations.Resources.Workload;

// ReSharper disable CheckNamespace
namespace Velnozo.LorbeLia.DBMigrations._4_2_2010
// ReSharper restore CheckNamespace
{
    [Migration(20100204124740)]
    public class M20100204124740_SupplierOwnershipMetric : Migration
    {
        #region Overrides

        public override void Up()
        {
            // Executed first, because the insert after it writes ID directly.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // Columns and values are paired by index, thirteen each. For instance, index 10,
            // ContextModuleKey, takes the same literal as ModuleKey at index 7.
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
                                    Workload.SSupplierAccountManagerCondition,
                                    Workload.SSupplierAccountManagerSelectElement,
                                    Workload.SSupplierAccountManagerCountElement,
                                    Workload.SSupplierAccountManagerTitle,
                                    Workload.SSupplierAccountManagerPersonFilter,
                                    "2",    // QRecords
                                    "6",    // Suppliers 
                                    "1",    // Staff
                                    Workload.SSupplierAccountManagerTooltip,
                                    "6",    // Suppliers 
                                    "4",    // Only in Dashboard
                                    "1"     // Desktop
                                });

            // The Off counterpart of the first statement, run only if Insert did not throw.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        /// <summary>
        /// No body, so a rollback does not remove row 442.
        /// </summary>
        public override void Down()
        {
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Format argument for both Constraints statements and the Insert target.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Value for the ID column, passed as mId.ToString().
        /// </summary>
        private int mId = 442;

        #endregion
    }
}
