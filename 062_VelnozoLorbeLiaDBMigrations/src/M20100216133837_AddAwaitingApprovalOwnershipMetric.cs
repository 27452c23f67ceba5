using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// Migration to add the document awaiting approval ownership metric
    /// </summary>
    [Migration(20100216133837)]
    public class M20100216133837_AddAwaitingApprovalOwnershipMetric : Migration
    {
        /// <summary>
        /// The table name is shared by Up, Down and the identity insert statements so all three
        /// target the same table.
        /// </summary>
        string mTableName = "WorkloadMetric";
        /// <summary>
        /// The ID is fixed at 456 so Down deletes exactly the row that Up inserted.
        /// </summary>
        int mId = 456;
        /// <summary>
        /// Removes ownership metric
        /// </summary>
        public override void Down()
        {
            // Deleting by the fixed ID reverses Up; if no such row exists, nothing is deleted.
            Database.Delete(mTableName, "ID", mId.ToString());
        }

        /// <summary>
        /// Adds ownership metric
        /// </summary>
        public override void Up()
        {
            // Identity insert must be on first; the insert gives DepartmentFilter but no
            // DateFilter value.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));

            //RecordColumnName has to be set based on which form is being made into a metric
            Database.Insert(mTableName,
                new string[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "DepartmentFilter", "WorkloadMetricType", "ModuleKey", "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" },
                new string[] { mId.ToString(), Resources.Workload.SDocumentAwaitingApprovalOwnershipCondition, Resources.Workload.SDocumentAwaitingApprovalOwnershipSelectElement, Resources.Workload.SDocumentAwaitingApprovalOwnershipCountElement, Resources.Workload.SDocumentAwaitingApprovalOwnershipTitle, Resources.Workload.SDocumentAwaitingApprovalOwnershipPersonFilter, Resources.Workload.SDocumentAwaitingApprovalOwnershipDepartmentFilter, "2", "3", "1", Resources.Workload.SDocumentAwaitingApprovalOwnershipTooltip, "3", "4", "1", "ID" });

            // Identity insert is switched off after the insert so later rows get generated IDs.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }
    }
}
