using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// Migration adding the non-conformance stage action owner ownership metric
    /// </summary>
    [Migration(20100215130916)]
    public class M20100215130916_AddNonConformanceStageOwnerOwnershipMetric : Migration
    {
        /// <summary>
        /// The table name is shared by Up, Down and the identity insert statements so all three
        /// target the same table.
        /// </summary>
        string mTableName = "WorkloadMetric";
        /// <summary>
        /// The ID is fixed so Down can find the row; 450 follows the metrics with IDs 448 and 449.
        /// </summary>
        int mId = 450;
        /// <summary>
        /// Removes ownership metric
        /// </summary>
        public override void Down()
        {
            // Deleting by the fixed ID reverses Up; if the row has already been removed, nothing
            // is deleted.
            Database.Delete(mTableName, "ID", mId.ToString());
        }

        /// <summary>
        /// Runs migration script
        /// </summary>
        public override void Up()
        {
            // Identity insert must be on before the insert, because the value of the ID column is
            // supplied explicitly.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));

            //RecordColumnName has to be set based on which form is being made into a metric
            Database.Insert(mTableName,
                new string[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "DepartmentFilter", "DateFilter", "WorkloadMetricType", "ModuleKey", "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" },
                new string[] { mId.ToString(), Resources.Workload.SNonConformanceStageActionOwnerCondition, Resources.Workload.SNonConformanceStageActionOwnerSelectElement, Resources.Workload.SNonConformanceStageActionOwnerCountElement, Resources.Workload.SNonConformanceStageActionOwnerTitle, Resources.Workload.SNonConformanceStageActionOwnerPersonFilter, Resources.Workload.SNonConformanceStageActionOwnerDepartmentFilter, Resources.Workload.SNonConformanceStageActionOwnerDateFilter, "2", "1", "1", Resources.Workload.SNonConformanceStageActionOwnerTooltip, "1", "4", "3", "ID" });
            // Identity insert is switched off after the insert so later rows again get generated
            // IDs from the table.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }
    }
}
