/*
 * Seeds WorkloadMetric with the master event trainer ownership metric, ID 446. The text columns
 * use Resources.Workload strings and the others use literal codes, all handed to one
 * Database.Insert. Because ID is supplied, that insert sits between the Constraints On and Off
 * statements, both formatted with mTableName, and the three calls run in that order.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
using Constraints = Velnozo.LorbeLia.DBMigrations.Resources.Constraints;
using Workload = Velnozo.LorbeLia.DBMigrations.Resources.Workload;

// ReSharper disable CheckNamespace
namespace Velnozo.LorbeLia.DBMigrations._4_2_2010
// ReSharper restore CheckNamespace
{
    [Migration(20100204153329)]
    public class M20100204153329_MasterEventOwnership : Migration
    {
        #region Overrides

        public override void Up()
        {
            // Runs before the insert. The table name is its only format argument.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // Both arrays hold thirteen entries and are read together by position. Changing one
            // without the other misaligns every later column.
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
                                    Workload.SMasterEventTrainerOwnershipCondition,
                                    Workload.SMasterEventTrainerOwnershipSelectElement,
                                    Workload.SMasterEventTrainerOwnershipCountElement,
                                    Workload.SMasterEventTrainerOwnershipTitle,
                                    Workload.SMasterEventTrainerOwnershipPersonFilter,
                                    "2",    // QRecords
                                    "11",   // Training
                                    "1",    // Staff
                                    Workload.SMasterEventTrainerOwnershipTooltip,
                                    "11",   // Training
                                    "4",    // Only in Dashboard
                                    "1"     // Desktop
                                });

            // Runs after a successful insert, and is not reached if Insert throws.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        /// <summary>
        /// Does nothing, so rollback leaves row 446.
        /// </summary>
        public override void Down()
        {
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Shared by the insert and both Constraints statements.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Explicit ID value, sent as a string.
        /// </summary>
        private int mId = 446;

        #endregion
    }
}
