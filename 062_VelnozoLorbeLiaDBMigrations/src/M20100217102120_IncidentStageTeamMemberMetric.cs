/*
 * Rebuilds WorkloadMetric row 447 from the incident stage team member resources. Up deletes the
 * row, then reinserts it under the same explicit ID inside the formatted Constraints On and Off
 * statements. Down is empty.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration(20100217102120)]
    public class M20100217102120_IncidentStageTeamMemberMetric : Migration
    {
        public override void Up()
        {
            // Clearing row 447 first keeps the reinsert from clashing with the existing ID. It
            // also replaces the RecordColumnName set by the earlier update migration.
            Database.Delete(mTableName, "ID", mId.ToString());

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // There are 14 pairs with no DepartmentFilter. ModuleKey and ContextModuleKey are
            // "15", RegisterViewType "2", and RecordColumnName "StageID".
            Database.Insert(mTableName, new[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "WorkloadMetricType", "ModuleKey",
                "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" }, 
                new[] { mId.ToString(), Workload.SOccurrenceIncidentStageTeamMemberCondition, Workload.SOccurrenceIncidentStageTeamMemberSelectElement, 
                    Workload.SOccurrenceIncidentStageTeamMemberCountElement, Workload.SOccurrenceIncidentStageTeamMemberTitle, Workload.SOccurrenceIncidentStageTeamMemberPersonFilter,
                    "2", "15", "1", Workload.SOccurrenceIncidentStageTeamMemberTooltip, "15", "4", "2", "StageID" });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        { }

        private string mTableName = "WorkloadMetric";
        private const int mId = 447;
    }
}
