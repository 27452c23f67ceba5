/*
 * Writes one WorkloadMetric row for stage-action location owners under key 474 and takes it out on
 * Down. The sequence in Up is fixed: identity insert On for the table, the insert with an explicit
 * ID, then identity insert Off. Most text columns come from the LocationStageActionOwner resource
 * strings, but the tooltip is the LocationStageOwnerTooltip entry. Down relies only on the shared
 * ID field.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_01
{
    /// <summary>
    /// Adds a metric (WorkloadMetric entity) into DB which is used to record
    /// ownership reassignments for occurrence incident templates using custom stage action based location owners
    /// </summary>
    [Migration(20120301160415)]
    public class M20120301160415_AddLocationStageActionOwnerMetric : Migration
    {
        /// <summary>
        /// Common to Up and Down, so the row is created and deleted in the same table.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Explicit key of the row. Down finds the row by this value alone, so it must stay unique
        /// among the metric migrations.
        /// </summary>
        private int mId = 474;
        public override void Up()
        {
            // Add metric
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));
            // Positional arrays: 14 column names matched one-to-one with 14 values. The tooltip
            // value here is LocationStageOwnerTooltip, while the other resource values use the
            // LocationStageActionOwner names.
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
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationStageActionOwnerCondition,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationStageActionOwnerSelectElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationStageActionOwnerCountElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationStageActionOwnerTitle,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationStageActionOwnerPersonFilter,
                "2",
                "15",
                "1",
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationStageOwnerTooltip,
                "15",
                "4",
                null,
                "ID"
            });
            // Only reached if the insert succeeds. A throw from Insert skips it.
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            // Deletes the row with ID "474", the same string Up inserted.
            base.Database.Delete(mTableName, "ID", mId.ToString());
        }
    }
}
