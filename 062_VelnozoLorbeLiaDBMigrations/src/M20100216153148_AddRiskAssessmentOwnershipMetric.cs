/*
 * Adds WorkloadMetric row 461 for risk assessments. The insert, which carries its explicit ID,
 * runs between the formatted Constraints On and Off statements. Down deletes the row by that ID.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration(20100216153148)]
    public class M20100216153148_AddRiskAssessmentOwnershipMetric : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // All 15 columns, including RegisterViewType, are matched by position. ModuleKey and
            // ContextModuleKey get "15", RegisterViewType "1", and RecordColumnName "ID".
            Database.Insert(mTableName, new[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "DepartmentFilter", "WorkloadMetricType", "ModuleKey",
                "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" }, 
                new[] { mId.ToString(), Workload.SRiskAssessmentOwnershipCondition, Workload.SRiskAssessmentOwnershipSelectElement, Workload.SRiskAssessmentOwnershipCountElement, 
                    Workload.SRiskAssessmentOwnershipTitle, Workload.SRiskAssessmentOwnershipPersonFilter, Workload.SRiskAssessmentOwnershipDepartmentFilter, "2", "15" , "1", 
                    Workload.SRiskAssessmentOwnershipTooltip, "15", "4", "1", "ID" });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            Database.Delete(mTableName, "ID", mId.ToString());
        }

        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Rows get their ID only from this constant, not from migration order, so this row is 461
        /// even though the later activities migration uses 460.
        /// </summary>
        private const int mId = 461;
    }
}
