using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// Migration to add the incident stage action owner ownership metric
    /// </summary>
    [Migration(20100215132659)]
    public class M20100215132659_AddIncidentStageActionOwnerOwnershipMetric : Migration
    {
        /// <summary>
        /// The table name is shared by Up, Down and the identity insert statements so all three
        /// target the same table.
        /// </summary>
        string mTableName = "WorkloadMetric";
        /// <summary>
        /// The ID is fixed at 455 so Down removes only the row that Up inserted.
        /// </summary>
        int mId = 455;
        /// <summary>
        /// Removes ownership metric
        /// </summary>
        public override void Down()
        {
            // Deleting by the fixed ID reverses Up; if no such row exists, nothing is deleted.
            Database.Delete(mTableName, "ID", mId.ToString());
        }

        /// <summary>
        /// Runs up migration script
        /// </summary>
        public override void Up()
        {
            // Identity insert must be on before the insert because the ID column is given an
            // explicit value.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));

            //RecordColumnName has to be set based on which form is being made into a metric
            Database.Insert(mTableName,
                new string[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "DepartmentFilter", "DateFilter", "WorkloadMetricType", "ModuleKey", "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" },
                new string[] { mId.ToString(), Resources.Workload.SIncidentStageActionOwnerCondition, Resources.Workload.SIncidentStageActionOwnerSelectElement, Resources.Workload.SIncidentStageActionOwnerCountElement, Resources.Workload.SIncidentStageActionOwnerTitle, Resources.Workload.SIncidentStageActionOwnerPersonFilter, Resources.Workload.SIncidentStageActionOwnerDepartmentFilter, Resources.Workload.SIncidentStageActionOwnerDateFilter, "2", "15", "1", Resources.Workload.SIncidentStageActionOwnerTooltip, "15", "4", "3", "ID" });
            // Identity insert is switched off after the insert so later rows again receive
            // generated IDs.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }
    }
}
