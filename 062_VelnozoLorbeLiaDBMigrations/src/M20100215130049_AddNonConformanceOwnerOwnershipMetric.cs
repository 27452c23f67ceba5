using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// Migration adding the non-conformance owner ownership metric
    /// </summary>
    [Migration(20100215130049)]
    public class M20100215130049_AddNonConformanceOwnerOwnershipMetric : Migration
    {
        /// <summary>
        /// The table name is shared by Up, Down and the identity insert statements so they target
        /// the same table.
        /// </summary>
        string mTableName = "WorkloadMetric";
        /// <summary>
        /// The ID is fixed so Down can delete exactly the row Up inserted; it must not collide with
        /// other metric IDs.
        /// </summary>
        int mId = 448;
        /// <summary>
        /// Removes ownership metric
        /// </summary>
        public override void Down()
        {
            // Removing by ID undoes Up; running Down twice deletes nothing the second time.
            Database.Delete(mTableName, "ID", mId.ToString());
        }

        /// <summary>
        /// Adds ownership metric
        /// </summary>
        public override void Up()
        {
            // Identity insert is switched on so the explicit ID can be written, and must be
            // switched off again after the insert.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));

            //RecordColumnName has to be set based on which form is being made into a metric
            Database.Insert(mTableName,
                new string[] {"ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "DepartmentFilter", "DateFilter", "WorkloadMetricType", "ModuleKey", "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName"},
                new string[] { mId.ToString(), Resources.Workload.SNonConformanceOwnerCondition, Resources.Workload.SNonConformanceOwnerSelectElement, Resources.Workload.SNonConformanceOwnerCountElement, Resources.Workload.SNonConformanceOwnerTitle, Resources.Workload.SNonConformanceOwnerPersonFilter, Resources.Workload.SNonConformanceOwnerDepartmentFilter, Resources.Workload.SNonConformanceOwnerDateFilter, "2", "1", "1", Resources.Workload.SNonConformanceOwnerTooltip, "1", "4", "1", "ID" });
            // This must run even though the insert succeeded, since a session may have identity
            // insert on for only one table at a time.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }
    }
}
