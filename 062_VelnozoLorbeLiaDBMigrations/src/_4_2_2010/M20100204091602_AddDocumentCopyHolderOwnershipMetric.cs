/*
 * Adds the WorkloadMetric row with ID 438 for document copy holders. Up places a single
 * Database.Insert between two Constraints statements, each built by formatting the table name into
 * the resource text, because the ID column is written explicitly. The condition, select, count,
 * title and filter texts come from Resources.Workload, and the remaining code columns receive the
 * literals annotated beside them.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
using Constraints = Velnozo.LorbeLia.DBMigrations.Resources.Constraints;
using Workload = Velnozo.LorbeLia.DBMigrations.Resources.Workload;

// ReSharper disable CheckNamespace
namespace Velnozo.LorbeLia.DBMigrations._4_2_2010
// ReSharper restore CheckNamespace
{
    [Migration(20100204091602)]
    public class M20100204091602_AddDocumentCopyHolderOwnershipMetric : Migration
    {
        #region Overrides

        public override void Up()
        {
            // Runs first, before the row with an explicit ID is inserted.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // There are thirteen columns and thirteen values. Insert pairs them by position, so
            // both arrays must keep the same order and length.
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
                                    Workload.SDocumentCopyHolderCondition,
                                    Workload.SDocumentCopyHolderSelectElement,
                                    Workload.SDocumentCopyHolderCountElement,
                                    Workload.SDocumentCopyHolderTitle,
                                    Workload.SDocumentCopyHolderPersonFilter,
                                    "2",    // QRecords
                                    "3",    // Controlled Docs
                                    "1",    // Staff
                                    Workload.SDocumentOwnerOwnershipTooltip,
                                    "3",    // Controlled Docs
                                    "4",    // Only in Dashboard
                                    "2"     // LorbeLia
                                });

            // Runs only after Insert returns. It pairs with the On statement and uses the same
            // mTableName.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        /// <summary>
        /// Down is empty, so rolling back does not delete row 438.
        /// </summary>
        public override void Down()
        {
        }

        #endregion

        #region Private Members

        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Fixed identity value for this row, turned into a string for the values array.
        /// </summary>
        private int mId = 438;

        #endregion
    }
}
