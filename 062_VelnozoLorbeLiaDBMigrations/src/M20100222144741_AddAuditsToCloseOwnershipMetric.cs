/*
 * Adds WorkloadMetric row 465 for the audits-to-close ownership metric and writes its ID
 * explicitly. The insert runs between the two identity statements from Constraints, each formatted
 * with the table name. Down deletes the row again, and because Up and Down share mId, both always
 * target the same row.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20100222144741)]
    public class M20100222144741_AddAuditsToCloseOwnershipMetric : Migration
    {
        private const string mTableName = "WorkloadMetric";
        private const int mId = 465;

        public override void Up()
        {
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // Columns and values pair by position. Every value is a string, so mId goes in as
            // "465" and the literal codes go in as text.
            Database.Insert(mTableName,
                new[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "DepartmentFilter", "WorkloadMetricType", "ModuleKey", "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RecordColumnName" },
                new[] { mId.ToString(), Workload.SAuditsToCloseOwnershipCondition, Workload.SAuditsToCloseOwnershipSelectElement, Workload.SAuditsToCloseOwnershipCountElement, Workload.SAuditsToCloseOwnershipTitle, Workload.SAuditsToCloseOwnershipPersonFilter, "", "2", "2", "1", Workload.SAuditsToCloseOwnershipTooltip, "2", "4", "AuditID" });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            Database.Delete(mTableName, "ID", mId.ToString());
        }
    }
}
