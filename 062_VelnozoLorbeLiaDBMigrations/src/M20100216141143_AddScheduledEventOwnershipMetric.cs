/*
 * Adds WorkloadMetric row 459 for scheduled events, using the same On/Off statement bracket around
 * an explicit-ID insert as the other ownership metrics. Down deletes it by ID.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration(20100216141143)]
    public class M20100216141143_AddScheduledEventOwnershipMetric : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // There are 14 names and 14 values, with no RegisterViewType. RecordColumnName is
            // "TrainingEventID" rather than "ID", and ModuleKey and ContextModuleKey both take
            // "11".
            Database.Insert(mTableName, new[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "DepartmentFilter", "WorkloadMetricType", "ModuleKey",
                "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RecordColumnName" }, 
                new[] { mId.ToString(), Workload.SScheduledEventsOwnershipCondition, Workload.SScheduledEventsOwnershipSelectElement, Workload.SScheduledEventsOwnershipCountElement, 
                    Workload.SScheduledEventsOwnershipTitle, Workload.SScheduledEventsOwnershipPersonFilter, Workload.SScheduledEventsOwnershipDepartmentFilter, "2", "11" , "1", 
                    Workload.SScheduledEventsOwnershipTooltip, "11", "4", "TrainingEventID" });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            Database.Delete(mTableName, "ID", mId.ToString());
        }

        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Up writes this ID and Down deletes by it, so the two methods stay paired.
        /// </summary>
        private const int mId = 459;
    }
}
