/*
 * Adds one WorkloadMetric row with a fixed ID of 436, taking its text columns from
 * Resources.Workload and its numeric codes from literals. Up runs three statements in order: a
 * Constraints statement formatted with the table name, the insert, and the matching Off statement,
 * so the explicit ID is written between them. The two arrays passed to Insert are matched by
 * position, thirteen columns to thirteen values.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
using Constraints = Velnozo.LorbeLia.DBMigrations.Resources.Constraints;
using Workload = Velnozo.LorbeLia.DBMigrations.Resources.Workload;

// ReSharper disable CheckNamespace
namespace Velnozo.LorbeLia.DBMigrations._3_2_2010
// ReSharper restore CheckNamespace
{
    [Migration(20100203144129)]
    public class M20100203144129_AddAuditAuditeeOwnershipMetric : Migration
    {
        #region Overrides

        public override void Up()
        {
            // mTableName is the single format argument, so the statement targets WorkloadMetric.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // Every value is a string, so mId goes through ToString. Adding or removing a value in
            // one array without the other shifts every later column.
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
                                    Workload.SAuditAuditeeMetricCondition,
                                    Workload.SAuditAuditeeOwnershipMetricSelectElement,
                                    Workload.SAuditAuditeeOwnershipMetricCountElement,
                                    Workload.SAuditAuditeeOwnershipMetricTitle,
                                    Workload.SAuditAuditeeOwnershipMetricPersonFilter,
                                    "2",    // QRecords
                                    "2",    // Audits
                                    "1",    // Staff
                                    Workload.SAuditAuditeeOwnershipMetricToolTip,
                                    "2",    // QRecords
                                    "4",    // Only in Dashboard
                                    "1"     // Desktop
                                });

            // Must follow the insert. If Insert throws, this line is skipped.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        /// <summary>
        /// Down does nothing, so a rollback keeps row 436.
        /// </summary>
        public override void Down()
        {
        }

        #endregion

        #region Private Members

        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// This is written as the ID column value. Running Up again on the same database would try
        /// to insert 436 a second time.
        /// </summary>
        private int mId = 436;

        #endregion
    }
}
