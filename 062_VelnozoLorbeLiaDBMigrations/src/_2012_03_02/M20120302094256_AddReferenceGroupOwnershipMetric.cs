/*
 * Adds a reference-group ownership metric as one WorkloadMetric row keyed 478 and deletes it on
 * rollback. Up runs identity insert On, inserts the row with its ID supplied, and then runs
 * identity insert Off. Text columns come from the Group resource strings, and RecordColumnName is
 * "GroupID". ModuleKey is "0" while ContextModuleKey is "13", unlike the sibling migrations, where
 * the two match. Down depends only on the shared ID field.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;


namespace Velnozo.LorbeLia.DBMigrations._2012_03_02
{
    /// <summary>
    /// Migration which adds a new metric into the system that will be used to count the number of assignments
    /// for a reference group inside the occurrence module
    /// </summary>
    [Migration(20120302094256)]
    public class M20120302094256_AddReferenceGroupOwnershipMetric : Migration
    {
        /// <summary>
        /// Used by all of Up's statements and by Down.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Explicit key, the last of the 469 to 478 run. Down deletes by it.
        /// </summary>
        private int mId = 478;

        public override void Up()
        {
            // Add metric
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));
            // Values match columns by index, 14 of each. ModuleKey gets "0" while ContextModuleKey
            // gets "13".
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
                OccurrenceIncidentTemplateOwnershipMetrics.SGroupCondition,
                OccurrenceIncidentTemplateOwnershipMetrics.SGroupSelectElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SGroupCountElement,
                OccurrenceIncidentTemplateOwnershipMetrics.SGroupTitle,
                OccurrenceIncidentTemplateOwnershipMetrics.SGroupPersonFilter,
                "2",
                "0",
                "1",
                OccurrenceIncidentTemplateOwnershipMetrics.SGroupTooltip,
                "13",
                "4",
                null,
                "GroupID"
            });
            // Reached only if Insert does not throw.
            base.Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            // Deletes the row whose ID is "478".
            base.Database.Delete(mTableName, "ID", mId.ToString());
        }
    }
}
