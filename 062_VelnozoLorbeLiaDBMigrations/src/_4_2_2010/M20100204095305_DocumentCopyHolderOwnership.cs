/*
 * Writes one WorkloadMetric record with explicit ID 439, whose condition, select, count, title,
 * filter and tooltip texts are the document copy holder entries in Resources.Workload. Up runs
 * three steps against the database in sequence: the On statement from Constraints, the Insert, and
 * the Off statement, with mTableName formatted into both Constraints statements.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
using Constraints = Velnozo.LorbeLia.DBMigrations.Resources.Constraints;
using Workload = Velnozo.LorbeLia.DBMigrations.Resources.Workload;

// ReSharper disable CheckNamespace
namespace Velnozo.LorbeLia.DBMigrations._4_2_2010
// ReSharper restore CheckNamespace
{
    [Migration(20100204095305)]
    public class M20100204095305_DocumentCopyHolderOwnership : Migration
    {
        #region Overrides

        public override void Up()
        {
            // Must come before the insert, because the values array includes the ID column.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // The values array matches the column array one for one. mId.ToString() fills ID, and
            // the literals fill the numeric code columns.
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
                                    Workload.SDocumentCopyHolderTooltip,
                                    "3",    // Controlled Docs
                                    "4",    // Only in Dashboard
                                    "2"     // LorbeLia
                                });


            // Closes the step opened before the insert, and is skipped if the insert throws.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        /// <summary>
        /// Empty, so rollback leaves row 439 in place.
        /// </summary>
        public override void Down()
        {
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Table name shared by the insert and both Constraints statements.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Explicit ID, turned into text with ToString.
        /// </summary>
        private int mId = 439;

        #endregion
    }
}
