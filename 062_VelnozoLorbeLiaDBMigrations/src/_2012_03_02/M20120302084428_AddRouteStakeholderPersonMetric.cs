/*
 * Inserts a WorkloadMetric row for route stakeholder persons, keyed 476, and deletes it on
 * rollback. Up puts the single insert between the identity-insert On and Off statements formatted
 * with the table name. Its text columns come from the RouteStakeHolder resource strings, and
 * ModuleKey and ContextModuleKey are both "13" here rather than "15". Down finds the row only by
 * the shared ID.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_02
{
    /// <summary>
    /// Adds a metric (WorkloadMetric entity) into DB which is used to record
    /// ownerships based on route stakeholders using the new ownership system
    /// </summary>
    [Migration(20120302084428)]
    public class M20120302084428_AddRouteStakeholderPersonMetric : Migration
    {
        /// <summary>
        /// Read by Up's three statements and by Down.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Explicit key of the row and the value Down deletes by. It must differ from the other
        /// metric migrations' IDs.
        /// </summary>
        private int mId = 476;
        public override void Up()
        {
            // Add metric
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));
            // Names and values pair by index, 14 each. ModuleKey and ContextModuleKey both take
            // "13".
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
                OccurrenceIncidentTemplateOwnershipMetrics.SRouteStakeHolderCondition,
                OccurrenceIncidentTemplateOwnershipMetrics.SRouteStakeHolderSelectElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SRouteStakeHolderCountElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SRouteStakeHolderTitle,
                OccurrenceIncidentTemplateOwnershipMetrics.SRouteStakeHolderPersonFilter,
                "2",
                "13",
                "1",
                OccurrenceIncidentTemplateOwnershipMetrics.SRouteStakeHolderTooltip,
                "13",
                "4",
                null,
                "ID"
            });
            // Runs only after a successful insert.
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            // Deletes the row whose ID is "476".
            base.Database.Delete(mTableName, "ID", mId.ToString());
        }
    }
}
