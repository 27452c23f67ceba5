/*
 * Adds the risk-assessment ownership metric as one row in WorkloadMetric, with a fixed key of 471,
 * and deletes it on Down. Up runs identity insert On for the table, then the insert with ID
 * supplied by the code, then identity insert Off. Title, tooltip, filter and query fragments are
 * the RiskAssessmentOwner entries of OccurrenceIncidentTemplateOwnershipMetrics, and the other
 * columns take literal strings. Both methods read the same table name and ID fields.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_01
{
    /// <summary>
    /// Adds a metric (WorkloadMetric entity) into DB which is used to record
    ///  ownerships for occurrence incident teamplates at the risk assessment stage level
    /// </summary>
    [Migration(20120301124539)]
    public class M20120301124539_AddOccurrenceIncidentTemplateRiskAssessmentOwnershipMetric : Migration
    {
        /// <summary>
        /// Table name used for the identity statements, the insert and the delete alike.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// The row's explicit key. Down removes by this value, so changing it after Up has run
        /// would leave the original row behind.
        /// </summary>
        private int mId = 471;
        public override void Up()
        {
            // Add metric
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));
            // Each value goes into the column at the same index. There are 14 columns and 14
            // values, with null for RegisterViewType and "ID" for RecordColumnName.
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
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipRiskAssessmentOwnerCondition,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipRiskAssessmentOwnerSelectElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipRiskAssessmentOwnerCountElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipRiskAssessmentOwnerTitle,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipRiskAssessmentOwnerPersonFilter,
                "2",
                "15",
                "1",
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipRiskAssessmentOwnerTooltip,
                "15",
                "4",
                null,
                "ID"
            });
            // Must follow the insert. If Insert throws, execution never gets here.
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            // Deletes by ID "471", derived from mId exactly as in Up.
            base.Database.Delete(mTableName, "ID", mId.ToString());
        }
    }
}
