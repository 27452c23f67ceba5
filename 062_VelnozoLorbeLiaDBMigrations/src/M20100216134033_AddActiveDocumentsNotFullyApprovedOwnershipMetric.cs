/*
 * Adds one WorkloadMetric row with the fixed ID 457, filled from the Workload resources and
 * literal values. Down deletes that same row by ID. Up runs the insert, which carries an explicit
 * ID, between the statements formatted from Constraints.SSetIdentityInsertOn and
 * Constraints.SSetIdentityInsertOff using the table name.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration(20100216134033)]
    public class M20100216134033_AddActiveDocumentsNotFullyApprovedOwnershipMetric : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // Column names and values pair up by position, so both arrays must keep the same
            // length, 15 here. For example "2" goes to WorkloadMetricType, "3" to both ModuleKey
            // and ContextModuleKey, "1" to CreatedByPersonID, and "ID" to RecordColumnName.
            Database.Insert(mTableName, new[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "DepartmentFilter", "WorkloadMetricType", "ModuleKey",
                "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" }, 
                new[] { mId.ToString(), Workload.SActiveDocumentsNotFullyApprovedOwnershipCondition, Workload.SActiveDocumentsNotFullyApprovedOwnershipSelectElement, 
                    Workload.SActiveDocumentsNotFullyApprovedlOwnershipCountElement, Workload.SActiveDocumentsNotFullyApprovedOwnershipTitle, 
                    Workload.SActiveDocumentsNotFullyApprovedOwnershipPersonFilter, Workload.SActiveDocumentsNotFullyApprovedOwnershipDepartmentFilter, "2", "3" , "1", 
                    Workload.SActiveDocumentsNotFullyApprovedOwnershipTooltip, "3", "4", "2", "ID" });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            Database.Delete(mTableName, "ID", mId.ToString());
        }

        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Up writes this value as the row's ID and Down deletes by it, so changing it changes
        /// which row rollback removes.
        /// </summary>
        private const int mId = 457;
    }
}
