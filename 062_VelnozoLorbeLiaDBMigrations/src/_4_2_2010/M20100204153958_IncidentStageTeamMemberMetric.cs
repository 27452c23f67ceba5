/*
 * Adds the WorkloadMetric row with ID 447 for occurrence incident stage team members. Up first
 * runs the Constraints On statement formatted with mTableName. It then inserts the row with its
 * explicit ID, text fields from Resources.Workload and literal codes for the rest, and finally
 * runs the matching Off statement.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
using Constraints = Velnozo.LorbeLia.DBMigrations.Resources.Constraints;
using Workload = Velnozo.LorbeLia.DBMigrations.Resources.Workload;

// ReSharper disable CheckNamespace
namespace Velnozo.LorbeLia.DBMigrations._4_2_2010
// ReSharper restore CheckNamespace
{
    [Migration(20100204153958)]
    public class M20100204153958_IncidentStageTeamMemberMetric : Migration
    {
        #region Overrides

        public override void Up()
        {
            // Must come before the insert, which writes the ID column itself.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // Each column takes the value at its own index. For example, WorkloadMetricType at
            // index 6 gets the first literal, and Availability at index 11 gets the
            // second-to-last.
            Database.Insert(mTableName,
                            new[]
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
                                    "RegisterViewType"
                                },
                            new[]
                                {
                                    mId.ToString(),
                                    Workload.SOccurrenceIncidentStageTeamMemberCondition,
                                    Workload.SOccurrenceIncidentStageTeamMemberSelectElement,
                                    Workload.SOccurrenceIncidentStageTeamMemberCountElement,
                                    Workload.SOccurrenceIncidentStageTeamMemberTitle,
                                    Workload.SOccurrenceIncidentStageTeamMemberPersonFilter,
                                    "2",    // QRecords
                                    "15",   // Incident Reporting
                                    "1",    // Staff
                                    Workload.SOccurrenceIncidentStageTeamMemberTooltip,
                                    "15",   // Incident Reporting
                                    "4",    // Only in Dashboard
                                    "1"     // Desktop
                                });

            // Pairs with the On statement above, and is skipped if Insert throws.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        /// <summary>
        /// Has no body, so rolling back leaves row 447.
        /// </summary>
        public override void Down()
        {
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Insert target and the format argument for both Constraints calls.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Explicit ID. A second run of Up would try to insert 447 again.
        /// </summary>
        private int mId = 447;

        #endregion
    }
}
