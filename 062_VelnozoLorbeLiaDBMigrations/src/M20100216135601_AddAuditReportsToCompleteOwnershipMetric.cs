/*
 * Inserts WorkloadMetric row 458 from the Workload audit-report resources, between the statements
 * formatted from Constraints.SSetIdentityInsertOn and SSetIdentityInsertOff. Down removes the row
 * again by the same ID.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration(20100216135601)]
    public class M20100216135601_AddAuditReportstoCompleteOwnershipMetric : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // This column list has no RegisterViewType, leaving 14 names matched to 14 values.
            // WorkloadMetricType, ModuleKey and ContextModuleKey each receive "2",
            // CreatedByPersonID gets "1" and Availability gets "4".
            Database.Insert(mTableName, new[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "DepartmentFilter", "WorkloadMetricType", "ModuleKey",
                "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RecordColumnName" }, 
                new[] { mId.ToString(), Workload.SAuditReportsToCompleteOwnershipCondition, Workload.SAuditReportsToCompleteOwnershipSelectElement, 
                    Workload.SAuditReportsToCompleteOwnershipCountElement, Workload.SAuditReportsToCompleteOwnershipTitle, 
                    Workload.SAuditReportsToCompleteOwnershipPersonFilter, Workload.SAuditReportsToCompleteOwnershipDepartmentFilter, "2", "2" , "1", 
                    Workload.SAuditReportsToCompleteOwnershipTooltip, "2", "4", "ID" });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            Database.Delete(mTableName, "ID", mId.ToString());
        }

        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Shared by Up and Down, so the deleted row is the one that was inserted.
        /// </summary>
        private const int mId = 458;
    }
}
