/*
 * Inserts the location-level ownership metric into WorkloadMetric under the explicit key 472 and
 * removes it on Down. Up wraps the single insert between the identity-insert On and Off
 * statements, both formatted with the shared table name. The descriptive and query columns come
 * from the LocationOwner resource strings, and the numeric-looking columns get literal text
 * values. Down depends on nothing but the shared ID field.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_01
{
    /// <summary>
    /// Adds a metric (WorkloadMetric entity) into DB which is used to record
    /// ownerships for occurrence incident templates at the location level
    /// </summary>
    [Migration(20120301135945)]
    public class M20120301135945_AddOccurrenceIncidentOwnerLocationBasedOwnershipMetric : Migration
    {
        /// <summary>
        /// Used by every statement in Up and by Down, so the insert and the delete stay on one
        /// table.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Fixed key written to ID. Each sibling migration uses its own value, so each Down deletes
        /// only its own metric row.
        /// </summary>
        private int mId = 472;
        public override void Up()
        {
            // Add metric
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));
            // Positional pairing: the value at index n fills the column at index n. Both arrays
            // hold 14 entries, and RegisterViewType is the one set to null.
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
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationOwnerCondition,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationOwnerSelectElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationOwnerCountElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationOwnerTitle,
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationOwnerPersonFilter,
                "2",
                "15",
                "1",
                OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipLocationOwnerTooltip,
                "15",
                "4",
                null,
                "ID"
            });
            // Runs after a successful insert only. An exception from Insert skips it.
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            // Removes the row whose ID is "472", the string Up wrote via mId.ToString().
            base.Database.Delete(mTableName, "ID", mId.ToString());
        }
    }
}
