using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// Migration adding the non-confromance stage owner ownership metric
    /// </summary>
    [Migration(20100215130508)]
    public class M20100215130508_AddNonConformanceStageOwnerOwnershipMetric : Migration
    {
        /// <summary>
        /// The table name is shared by Up, Down and the identity insert statements so all three
        /// target the same table.
        /// </summary>
        string mTableName = "WorkloadMetric";
        /// <summary>
        /// The ID is fixed so Down removes exactly this row; 449 sits between its sibling metrics
        /// 448 and 450.
        /// </summary>
        int mId = 449;
        /// <summary>
        /// Removes ownership metric
        /// </summary>
        public override void Down()
        {
            // Deleting by the fixed ID reverses Up; if the row is already gone nothing is removed.
            Database.Delete(mTableName, "ID", mId.ToString());
        }

        /// <summary>
        /// Adds ownership metric
        /// </summary>
        public override void Up()
        {
            // Identity insert must be on before the insert because the ID column is written
            // explicitly.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));

            //RecordColumnName has to be set based on which form is being made into a metric
            Database.Insert(mTableName,
                new string[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "DepartmentFilter", "DateFilter", "WorkloadMetricType", "ModuleKey", "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" },
                new string[] { mId.ToString(), Resources.Workload.SNonConformanceStageOwnerCondition, Resources.Workload.SNonConformanceStageOwnerSelectElement, Resources.Workload.SNonConformanceStageOwnerCountElement, Resources.Workload.SNonConformanceStageOwnerTitle, Resources.Workload.SNonConformanceStageOwnerPersonFilter, Resources.Workload.SNonConformanceStageOwnerDepartmentFilter, Resources.Workload.SNonConformanceStageOwnerDateFilter, "2", "1", "1", Resources.Workload.SNonConformanceStageOwnerTooltip, "1", "4", "2", "ID" });
            // Identity insert is switched off here so later inserts into this table get generated
            // IDs again.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }
    }
}
