/*
 * Creates a single WorkloadMetric row keyed 470 and removes it again on rollback. Up opens
 * identity insert for the table, writes the row with its ID given explicitly, and then closes
 * identity insert, in that order. Text columns are filled from the team-member entries of
 * OccurrenceIncidentTemplateOwnershipMetrics, and the rest are literals. Down relies only on the
 * shared ID field to locate what Up added.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_01
{
    /// <summary>
    /// Adds a metric (WorkloadMetric entity) into DB which is used to record
    /// ownerships for occurrence incident templates at the team member level
    /// </summary>
    [Migration(20120301111749)]
    public class M20120301111749_AddOccurrenceIncidentTemplateTeamMembersOwnershipMetric : Migration
    {
        /// <summary>
        /// Shared by Up and Down so that the insert and the delete hit the same table.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Key written into ID and later used by Down. It must stay distinct from the neighbouring
        /// migrations' values (469, 471 and so on), or Down would delete the wrong metric.
        /// </summary>
        private int mId = 470;
        public override void Up()
        {
            // Add metric
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));
            // Values line up with column names by index, 14 of each. Unlike most of the sibling
            // metrics, RecordColumnName here is "TemplateStageID" rather than "ID".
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
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageTeamMembersCondition,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageTeamMembersSelectElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageTeamMembersCountElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageTeamMembersTitle,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageTeamMembersPersonFilter,
                "2",
                "15",
                "1",
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageTeamMembersTooltip,
                "15",
                "4",
                null,
                "TemplateStageID"
            });
            // Closes the identity-insert window opened before the insert. It is not reached if
            // Insert throws.
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            // Deletes where ID equals "470", the same text Up produced from mId.ToString().
            base.Database.Delete(mTableName, "ID", mId.ToString());
        }
    }
}
