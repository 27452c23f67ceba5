/*
 * Adds one workload metric row to the WorkloadMetric table on Up and deletes it on Down. Up
 * formats the identity-insert On statement with the table name, inserts a row whose ID is supplied
 * explicitly, and then runs the matching Off statement, so the explicit key is written between the
 * two. Query fragments, title, person filter and tooltip come from
 * OccurrenceIncidentTemplateOwnershipMetrics resource strings, and the other columns get fixed
 * literals. Up and Down share the two fields, and Down can find the row only through that ID.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_01
{
    /// <summary>
    /// Adds a metric (WorkloadMetric entity) into DB which is used to record
    /// ownership reassignments for occurrence incident templates at the stage level actions
    /// </summary>
    [Migration(20120301090348)]
    public class M20120301090348_AddOccurrenceIncidentTemplateActionOwnershipReassignmentMetric : Migration
    {
        /// <summary>
        /// Read by all three statements in Up and by Down, so creation and removal always target
        /// the same table.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Explicit key of the inserted row. Each migration in this set uses its own number (469
        /// through 478), so rolling one back does not remove another migration's row.
        /// </summary>
        private int mId = 469;
        public override void Up()
        {
            // Add metric
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));
            // Names and values pair up by position: 14 columns and 14 values. Adding or moving a
            // column means editing both arrays at the same index. RegisterViewType gets null, and
            // RecordColumnName is "ID".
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
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageActionOwnerCondition,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageActionOwnerSelectElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageActionOwnerCountElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageActionOwnerTitle,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageActionOwnerPersonFilter,
                "2",
                "15",
                "1",
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageActionOwnerTooltip,
                "15",
                "4",
                null,
                "ID"
            });
            // Reached only if Insert returns normally. An exception from the insert skips this Off
            // statement.
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            // Matches on the string form of mId, "469", which is the same text Up wrote into ID.
            base.Database.Delete(mTableName, "ID", mId.ToString());
        }
    }
}
