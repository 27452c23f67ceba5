using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// Migration to add the document draft ownership metric
    /// </summary>
    [Migration(20100215134911)]
    public class M20100215134911_AddDocumentDraftOwnerOwnershipMetric : Migration
    {
        /// <summary>
        /// The table name is shared by Up, Down and the identity insert statements so all three
        /// target the same table.
        /// </summary>
        string mTableName = "WorkloadMetric";
        /// <summary>
        /// The ID is fixed at 451 so Down deletes exactly the row that Up inserted.
        /// </summary>
        int mId = 451;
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
            // Identity insert must be on first; the insert below gives no DepartmentFilter or
            // DateFilter values.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));

            //RecordColumnName has to be set based on which form is being made into a metric
            Database.Insert(mTableName,
                new string[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "WorkloadMetricType", "ModuleKey", "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" },
                new string[] { mId.ToString(), Resources.Workload.SDocumentDraftOwnerCondition, Resources.Workload.SDocumentDraftOwnerSelectElement, Resources.Workload.SDocumentDraftOwnerCountElement, Resources.Workload.SDocumentDraftOwnerTitle, Resources.Workload.SDocumentDraftOwnerPersonFilter, "2", "3", "1", Resources.Workload.SDocumentDraftOwnerTooltip, "3", "4", "1", "ID" });
            // Identity insert is switched off after the insert so later rows get generated IDs.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }
    }
}
