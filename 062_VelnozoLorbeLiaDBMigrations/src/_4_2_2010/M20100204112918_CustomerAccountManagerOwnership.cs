/*
 * Adds a customer account manager WorkloadMetric with ID 441. Its condition, select, count, title,
 * filter and tooltip text are taken from Resources.Workload, and the type, module, creator,
 * availability and view columns get literal codes. The insert is wrapped by the On and Off
 * statements from Constraints, formatted with mTableName, because the row carries its own ID
 * value.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
using Constraints = Velnozo.LorbeLia.DBMigrations.Resources.Constraints;
using Workload = Velnozo.LorbeLia.DBMigrations.Resources.Workload;

// ReSharper disable CheckNamespace
namespace Velnozo.LorbeLia.DBMigrations._4_2_2010
// ReSharper restore CheckNamespace
{
    [Migration(20100204112918)]
    public class M20100204112918_CustomerAccountManagerOwnership : Migration
    {
        #region Overrides

        public override void Up()
        {
            // Formats mTableName into the resource text. This must run before the insert that
            // supplies ID.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // Database.Insert takes parallel string arrays, matching the nth column to the nth
            // value, so ModuleKey at index 7 gets the second literal.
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
                                    Workload.SCustomerAccountManagerCondition,
                                    Workload.SCustomerAccountManagerSelectElement,
                                    Workload.SCustomerAccountManagerCountElement,
                                    Workload.SCustomerAccountManagerTitle,
                                    Workload.SCustomerAccountManagerPersonFilter,
                                    "2",    // QRecords
                                    "4",    // Customers
                                    "1",    // Staff
                                    Workload.SCustomerAccountManagerTooltip,
                                    "4",    // Customers
                                    "4",    // Only in Dashboard
                                    "1"     // Desktop
                                });

            // Runs after the insert has returned. An exception from Insert bypasses it.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        /// <summary>
        /// Down has no body, so rollback leaves row 441.
        /// </summary>
        public override void Down()
        {
        }

        #endregion

        #region Private Members

        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Explicit identity value written to the ID column.
        /// </summary>
        private int mId = 441;

        #endregion

    }
}
