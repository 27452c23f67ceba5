/*
 * Adds a WorkloadMetric row for risk-assessment location owners, keyed 475, and removes it on
 * Down. Up runs the identity-insert On statement for the table, inserts the row with the ID set by
 * the code, and then runs the Off statement. Query fragments, title, person filter and tooltip are
 * the LocationRiskAssessment resource strings, and the other columns hold literals. The table-name
 * and ID fields are shared by Up and Down.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_01
{
    /// <summary>
    /// Adds a metric (WorkloadMetric entity) into DB which is used to record
    /// ownerships for occurrence incident templates using custom risk assessment location based owners
    /// </summary>
    [Migration(20120301211346)]
    public class M20120301211346_AddLocationRiskAssessmentOwnerMetric : Migration
    {
        /// <summary>
        /// Same table for the identity statements, the insert and the rollback delete.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Key written into ID and later used by Down. It is one above the stage-action metric's
        /// 474, so each Down deletes only its own row.
        /// </summary>
        private int mId = 475;
        public override void Up()
        {
            // Add metric
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));
            // Each of the 14 values fills the column at the matching index. RegisterViewType is
            // null and RecordColumnName is "ID".
            base.Database.Insert(mTableName, new string[]
            {
                "ID",
                "Condition",
                "SelectElement",
                "CountElement",
                "Title",
                "PersonFilter",
                "WorkloadMetricType",
                "ModuleKey",
                "CreatedByPersonID",
                "ToolTip",
                "ContextModuleKey",
                "Availability",
                "RegisterViewType",
                "RecordColumnName"
            }, new string[]
            {
                mId.ToString(),
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationRiskAssessmentCondition,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationRiskAssessmentSelectElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationRiskAssessmentCountElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationRiskAssessmentTitle,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationRiskAssessmentPersonFilter,
                "2",
                "15",
                "1",
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationRiskAssessmentTooltip,
                "15",
                "4",
                null,
                "ID"
            });
            // Follows the insert and is skipped if Insert throws.
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            // Removes where ID equals "475", from mId.ToString() as in Up.
            base.Database.Delete(mTableName, "ID", mId.ToString());
        }
    }
}
