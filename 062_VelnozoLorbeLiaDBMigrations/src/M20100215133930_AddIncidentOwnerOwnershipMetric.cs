using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// Migration to add the incident owner ownership metric
    /// </summary>
    [Migration(20100215133930)]
    public class M20100215133930_AddIncidentOwnerOwnershipMetric : Migration
    {
        /// <summary>
        /// The table name is shared by Up, Down and the identity insert statements so all three
        /// target the same table.
        /// </summary>
        string mTableName = "WorkloadMetric";
        /// <summary>
        /// The ID is fixed at 453 so Down deletes exactly the row that Up inserted.
        /// </summary>
        int mId = 453;
        /// <summary>
        /// Removes ownership metric
        /// </summary>
        public override void Down()
        {
            // Deleting by the fixed ID reverses Up; if no such row exists, nothing is deleted.
            Database.Delete(mTableName, "ID", mId.ToString());
        }

        /// <summary>
        /// Runs migration script
        /// </summary>
        public override void Up()
        {
            // Identity insert must be on before the insert because the ID value is supplied
            // explicitly.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));

            //RecordColumnName has to be set based on which form is being made into a metric
            Database.Insert(mTableName,
                new string[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "DepartmentFilter", "DateFilter", "WorkloadMetricType", "ModuleKey", "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" },
                new string[] { mId.ToString(), Resources.Workload.SIncidentOwnerCondition, Resources.Workload.SIncidentOwnerSelectElement, Resources.Workload.SIncidentOwnerCountElement, Resources.Workload.SIncidentOwnerTitle, Resources.Workload.SIncidentOwnerPersonFilter, Resources.Workload.SIncidentOwnerDepartmentFilter, Resources.Workload.SIncidentOwnerDateFilter, "2", "15", "1", Resources.Workload.SIncidentOwnerTooltip, "15", "4", "1", "ID" });
            // Identity insert is switched off after the insert so later rows get generated IDs.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }
    }
}
