/*
 * Adds WorkloadMetric row 460 for activities, using the same On/Off bracket around its explicit-ID
 * insert. Down deletes the row by that ID.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration(20100216153413)]
    public class M20100216153413_AddActivitiesOwnershipMetric : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // There are 15 positional pairs. ModuleKey and ContextModuleKey are "10", Availability
            // "4", RegisterViewType "2", and RecordColumnName "ID".
            Database.Insert(mTableName, new[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "DepartmentFilter", "WorkloadMetricType", "ModuleKey",
                "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" }, 
                new[] { mId.ToString(), Workload.SActivityOwnershipCondition, Workload.SActivityOwnershipSelectElement, Workload.SActivityOwnershipCountElement, 
                    Workload.SActivityOwnershipTitle, Workload.SActivityOwnershipPersonFilter, Workload.SActivityOwnershipDepartmentFilter, "2", "10", "1", 
                    Workload.SActivityOwnershipTooltip, "10", "4", "2", "ID" });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            Database.Delete(mTableName, "ID", mId.ToString());
        }

        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Up inserts this ID and Down deletes it, so both must refer to the same row.
        /// </summary>
        private const int mId = 460;
    }
}
