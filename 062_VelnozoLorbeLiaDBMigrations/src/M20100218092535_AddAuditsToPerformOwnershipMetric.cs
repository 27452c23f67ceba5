/*
 * Adds WorkloadMetric row 462 for audits to perform. The explicit-ID insert is bracketed by the
 * formatted Constraints On and Off statements, and Down deletes the row by ID.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration(20100218092535)]
    public class M20100218092535_AddAuditsToPerformOwnershipMetric : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // The 14 columns include DepartmentFilter but not RegisterViewType. ModuleKey and
            // ContextModuleKey are "2", and RecordColumnName is "AuditID".
            Database.Insert(mTableName, new[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "DepartmentFilter", "WorkloadMetricType", "ModuleKey",
                "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RecordColumnName" }, 
                new[] { mId.ToString(), Workload.SAuditsToPerformOwnershipCondition, Workload.SAuditsToPerformOwnershipSelectElement, Workload.SAuditsToPerformOwnershipCountElement, 
                    Workload.SAuditsToPerformOwnershipTitle, Workload.SAuditsToPerformOwnershipPersonFilter, Workload.SAuditsToPerformOwnershipDepartmentFilter, "2", "2" , "1", 
                    Workload.SAuditsToPerformOwnershipTooltip, "2", "4", "AuditID" });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            Database.Delete(mTableName, "ID", mId.ToString());
        }

        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Up writes this value as the row's ID and Down deletes by it.
        /// </summary>
        private const int mId = 462;
    }
}
