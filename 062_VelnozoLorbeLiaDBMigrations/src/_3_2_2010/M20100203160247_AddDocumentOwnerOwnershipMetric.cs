/*
 * Seeds the WorkloadMetric table with a document owner metric at ID 437. The row's condition,
 * select, count, title, person filter and tooltip text come from Resources.Workload, while the
 * type, module and view codes are literal strings. Because the ID is supplied rather than
 * generated, the insert sits between the On and Off statements from Constraints, each formatted
 * with mTableName.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
using Constraints = Velnozo.LorbeLia.DBMigrations.Resources.Constraints;
using Workload = Velnozo.LorbeLia.DBMigrations.Resources.Workload;

// ReSharper disable CheckNamespace
namespace Velnozo.LorbeLia.DBMigrations._3_2_2010
// ReSharper restore CheckNamespace
{
    [Migration(20100203160247)]
    public class M20100203160247_AddDocumentOwnerOwnershipMetric : Migration
    {
        #region Overrides

        public override void Up()
        {
            // Has to run before Insert, since the insert writes the ID column directly.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // Column names and values pair up by index: index 0 is ID with mId, and index 12 is
            // RegisterViewType with the final literal.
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
                                    Workload.SDocumentOwnerOwnershipCondition,
                                    Workload.SDocumentOwnerOwnershipSelectElement,
                                    Workload.SDocumentOwnerOwnershipCountElement,
                                    Workload.SDocumentOwnerOwnershipTitle,
                                    Workload.SDocumentOwnerOwnershipPersonFilter,
                                    "2",    // QRecords
                                    "3",    // Controlled Docs
                                    "1",    // Staff
                                    Workload.SDocumentOwnerOwnershipTooltip,
                                    "3",    // Controlled Docs
                                    "4",    // Only in Dashboard
                                    "2"     // LorbeLia
                                });

            // Ends the explicit-ID window opened above. An exception from Insert skips it.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        /// <summary>
        /// Down does nothing, so a rollback keeps row 437.
        /// </summary>
        public override void Down()
        {
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Used both as the Insert target and as the format argument for both Constraints
        /// statements.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Converted with ToString for the string-typed values array.
        /// </summary>
        private int mId = 437;

        #endregion

    }
}
