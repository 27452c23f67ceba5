/*
 * Inserts a WorkloadMetric definition for document change request owners, using fixed ID 440. The
 * text columns are read from Resources.Workload and the code columns are string literals, all
 * passed in one Insert call. Since the ID is given explicitly, Up first runs the Constraints On
 * statement for mTableName and runs the Off statement after the insert, in that order.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
using Constraints = Velnozo.LorbeLia.DBMigrations.Resources.Constraints;
using Workload = Velnozo.LorbeLia.DBMigrations.Resources.Workload;

// ReSharper disable CheckNamespace
namespace Velnozo.LorbeLia.DBMigrations._4_2_2010
// ReSharper restore CheckNamespace
{
    [Migration(20100204095205)]
    public class M20100204095205_DocumentChangeRequestOwnerOwnership : Migration
    {
        #region Overrides

        public override void Up()
        {
            // string.Format supplies mTableName as the only argument, so the statement names the
            // WorkloadMetric table.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // Each column name lines up with the value at the same index. For example, index 12,
            // RegisterViewType, receives the last literal in the list.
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
                                    Workload.SDocumentChangeRequestOwnerCondition,
                                    Workload.SDocumentChangeRequestOwnerSelectElement,
                                    Workload.SDocumentChangeRequestOwnerCountElement,
                                    Workload.SDocumentChangeRequestOwnerTitle,
                                    Workload.SDocumentChangeRequestOwnerPersonFilter,
                                    "2",    // QRecords
                                    "3",    // Controlled Docs
                                    "1",    // Staff
                                    Workload.SDocumentChangeRequestOwnerTooltip,
                                    "3",    // Controlled Docs
                                    "4",    // Only in Dashboard
                                    "5"     // Doc Change request
                                });

            // Reached only when Insert completes without throwing.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        /// <summary>
        /// No statements here, so a rollback keeps row 440.
        /// </summary>
        public override void Down()
        {
        }

        #endregion

        #region Private Members

        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Hard-coded key written into the ID column. A second run of Up would insert 440 again.
        /// </summary>
        private int mId = 440;

        #endregion

    }
}
