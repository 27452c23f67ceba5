/*
 * Adds a workload metric for incomplete training event ownership to WorkloadMetric at ID 445. Up
 * issues the On statement from Constraints for mTableName, inserts thirteen columns in one call,
 * then issues the Off statement. The row's text parts come from Resources.Workload, and its
 * numeric codes are written as string literals.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
using Constraints = Velnozo.LorbeLia.DBMigrations.Resources.Constraints;
using Workload = Velnozo.LorbeLia.DBMigrations.Resources.Workload;

// ReSharper disable CheckNamespace
namespace Velnozo.LorbeLia.DBMigrations._4_2_2010
// ReSharper restore CheckNamespace
{
    [Migration(20100204152702)]
    public class M20100204152702_IncompleteTrainingEventOwnership : Migration
    {
        #region Overrides

        public override void Up()
        {
            // Formatted with mTableName and executed before the insert, which supplies an explicit
            // ID.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // Insert matches the two arrays index by index, so index 0, ID, receives
            // mId.ToString() and index 9, ToolTip, receives the training tooltip resource.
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
                                    Workload.SIncompleteTrainingEventOwnershipCondition,
                                    Workload.SIncompleteTrainingEventOwnershipSelectElement,
                                    Workload.SIncompleteTrainingEventOwnershipCountElement,
                                    Workload.SIncompleteTrainingEventOwnershipTitle,
                                    Workload.SIncompleteTrainingEventOwnershipPersonFilter,
                                    "2",    // QRecords
                                    "11",   // Training
                                    "1",    // Staff
                                    Workload.SIncompleteTrainingEventOwnershipTooltip,
                                    "11",   // Training
                                    "4",    // Only in Dashboard
                                    "1"     // Desktop
                                });

            // Closes the bracket around the insert, and is skipped if Insert throws.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        /// <summary>
        /// Empty body, so rolling back leaves row 445 in the table.
        /// </summary>
        public override void Down()
        {
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Target table, also the argument to both Constraints format calls.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Key for the ID column. A repeated Up would try to add 445 a second time.
        /// </summary>
        private int mId = 445;

        #endregion
    }
}
