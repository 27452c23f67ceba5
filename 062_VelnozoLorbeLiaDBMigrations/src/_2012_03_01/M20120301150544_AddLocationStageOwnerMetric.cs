/*
 * Seeds a WorkloadMetric row for location-based stage owners, keyed 473, and deletes it again on
 * rollback. Up enables identity insert for the table, inserts one row carrying its own ID, and
 * then disables identity insert. The condition, select, count, title, person filter and tooltip
 * come from the LocationStageOwner entries of OccurrenceIncidentTemplateOwnershipMetrics. Up and
 * Down both read the two fields, and that is the only link between them.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_01
{
    /// <summary>
    /// Adds a metric (WorkloadMetric entity) into DB which is used to record
    /// ownerships for occurrence incident templates using custom stage based location owners
    /// </summary>
    [Migration(20120301150544)]
    public class M20120301150544_AddLocationStageOwnerMetric : Migration
    {
        /// <summary>
        /// Table targeted by the identity statements, the insert and the delete.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Explicit ID for the new row, one step above the previous migration's 472. Down uses it
        /// as its sole match criterion.
        /// </summary>
        private int mId = 473;
        public override void Up()
        {
            // Add metric
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));
            // The 14 names and 14 values are paired by index, so inserting a column requires a
            // value at the same position. RecordColumnName is "ID".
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
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationStageOwnerCondition,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationStageOwnerSelectElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationStageOwnerCountElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationStageOwnerTitle,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationStageOwnerPersonFilter,
                "2",
                "15",
                "1",
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationStageOwnerTooltip,
                "15",
                "4",
                null,
                "ID"
            });
            // Executed only when Insert returns without throwing.
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            // Matches ID against "473", produced the same way Up produced it.
            base.Database.Delete(mTableName, "ID", mId.ToString());
        }
    }
}
