/*
 * Adds a WorkloadMetric row for route stakeholder groups under key 477 and removes it on Down. Up
 * enables identity insert for the table, inserts the row with an explicit ID, and disables
 * identity insert afterwards. Text columns come from the RouteGroupStakeHolder resource strings,
 * and the module keys are "13". RecordColumnName is "GroupID" instead of "ID". Down uses only the
 * shared ID field.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_02
{
    /// <summary>
    /// Adds a metric (WorkloadMetric entity) into DB which is used to record
    /// ownerships based on route stakeholder groups using the new ownership system
    /// </summary>
    [Migration(20120302091112)]
    public class M20120302091112_AddRouteStakeHolderGroupMetric : Migration
    {
        /// <summary>
        /// Table shared by the identity statements, the insert and the delete.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Explicit key of the row and the sole match used by Down. It must stay unique among the
        /// metric migrations.
        /// </summary>
        private int mId = 477;
        public override void Up()
        {
            // Add metric
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));
            // Paired by position, 14 names to 14 values. RecordColumnName is "GroupID", and
            // ModuleKey and ContextModuleKey are both "13".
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
                OccurrenceIncidentTemplateOwnershipMetrics.SRouteGroupStakeHolderCondition,
                OccurrenceIncidentTemplateOwnershipMetrics.SRouteGroupStakeHolderSelectElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SRouteGroupStakeHolderCountElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SRouteGroupStakeHolderTitle,
                OccurrenceIncidentTemplateOwnershipMetrics.SRouteGroupStakeHolderPersonFilter,
                "2",
                "13",
                "1",
                OccurrenceIncidentTemplateOwnershipMetrics.SRouteGroupStakeHolderTooltip,
                "13",
                "4",
                null,
                "GroupID"
            });
            // Skipped if Insert throws.
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            // Removes the row with ID "477".
            base.Database.Delete(mTableName, "ID", mId.ToString());
        }
    }
}
