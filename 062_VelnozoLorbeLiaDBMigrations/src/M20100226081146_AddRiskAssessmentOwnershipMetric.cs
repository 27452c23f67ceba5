/*
 * Inserts WorkloadMetric row 461 for the risk-assessment ownership metric with an explicit ID,
 * bracketed by the formatted identity statements, and Down deletes it. Up calls Down first, so any
 * row already holding ID 461 is removed before the insert, and running Up twice does not collide
 * on the ID.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20100226081146)]
    public class M20100226081146_AddRiskAssessmentOwnershipMetric : Migration
    {
        private string mTableName = "WorkloadMetric";
        private int mId = 461;
        
        public override void Up()
        {
            Down();

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // Unlike the audits metric, this row also sets a department filter resource and
            // RegisterViewType. The fifteen columns and fifteen values still pair by position.
            Database.Insert(mTableName,
                new[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "DepartmentFilter", "WorkloadMetricType", "ModuleKey", "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" },
                new[]
                    {
                        mId.ToString(), Workload.SRiskAssessmentOwnershipCondition, Workload.SRiskAssessmentOwnershipSelectElement, Workload.SRiskAssessmentOwnershipCountElement, Workload.SRiskAssessmentOwnershipTitle, Workload.SRiskAssessmentOwnershipPersonFilter, Workload.SRiskAssessmentOwnershipDepartmentFilter, "2", "15", "1", Workload.SRiskAssessmentOwnershipTooltip, "15", "4", "1", "ID"
                    });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }


        public override void Down()
        {
            Database.Delete(mTableName, "ID", mId.ToString());
        }

    }
}
