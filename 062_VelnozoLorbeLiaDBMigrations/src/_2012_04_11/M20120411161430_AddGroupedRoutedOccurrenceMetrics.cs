/*
 * Adds four rows to WorkloadMetric with the fixed IDs 500 to 503. Each row holds query elements,
 * titles, tooltips and action titles read from resources. Up brackets the inserts between two
 * statements built from resource templates around the table name, and each insert pairs the shared
 * column list with a value array in the same order. The rows differ only in ID, condition and the
 * mandatory or non-mandatory text set. Later migrations here rewrite the titles of 500 and 501 and
 * the conditions of all four rows.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_04_11
{
    [Migration(20120411161430)]
    public class M20120411161430_AddGroupedRoutedOccurrenceMetrics : Migration
    {
        private const string TableName = "WorkloadMetric";
        /// <summary>
        /// Value arrays are matched to these names by position, so each insert's 15 values must
        /// keep this order; for example the fourth value goes to CountElement and the seventh, "1",
        /// goes to WorkloadMetricType.
        /// </summary>
        private readonly string[] mInsertColumns = new[]{ "ID", "Condition", "SelectElement", "CountElement",
                                     "GroupElement", "Title", "WorkloadMetricType", "ModuleKey", "CreatedByPersonID", "ToolTip",
                                     "ContextModuleKey", "Availability", "ActionTitle", "RegisterViewType", "RecordColumnName" };

        public override void Up()
        {
            // Built by substituting TableName into the resource template; the inserts after it
            // give ID values explicitly, and the matching statement at the end of Up is built the
            // same way.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, TableName));
            Database.Insert(TableName, mInsertColumns, new[] { "500", Resources.Workload.SNewOccurrencesCondition,
                            Resources.Workload.SNewOccurrencesSelectElement,
                            Resources.Workload.SNewOccurrencesCountElement, Resources.Workload.SNewOccurrencesGroupElement,
                            Resources.Workload.SUnroutedNewMandatoryOccurrencesTitle, "1", "13", "1",
                            Resources.Workload.SUnroutedNewMandatoryOccurrencesToolTip, "13", "3",
                            Resources.Workload.SUnroutedNewMandatoryOccurrencesActionTitle, "1", "ID" });
            Database.Insert(TableName, mInsertColumns, new[] { "501", Resources.Workload.SNewOccurrencesCondition,
                            Resources.Workload.SNewOccurrencesSelectElement,
                            Resources.Workload.SNewOccurrencesCountElement, Resources.Workload.SNewOccurrencesGroupElement,
                            Resources.Workload.SUnroutedNewNonMandatoryOccurrencesTitle, "1", "13", "1",
                            Resources.Workload.SUnroutedNewNonMandatoryOccurrencesToolTip, "13", "3",
                            Resources.Workload.SUnroutedNewNonMandatoryOccurrencesActionTitle, "1", "ID" });
            // Rows 502 and 503 repeat the texts of 500 and 501 but start with the no-occurrences
            // condition instead of the new-occurrences one.
            Database.Insert(TableName, mInsertColumns, new[] { "502", Resources.Workload.SNoOccurrencesCondition,
                            Resources.Workload.SNewOccurrencesSelectElement,
                            Resources.Workload.SNewOccurrencesCountElement, Resources.Workload.SNewOccurrencesGroupElement,
                            Resources.Workload.SUnroutedNewMandatoryOccurrencesTitle, "1", "13", "1",
                            Resources.Workload.SUnroutedNewMandatoryOccurrencesToolTip, "13", "3",
                            Resources.Workload.SUnroutedNewMandatoryOccurrencesActionTitle, "1", "ID" });
            Database.Insert(TableName, mInsertColumns, new[] { "503", Resources.Workload.SNoOccurrencesCondition,
                            Resources.Workload.SNewOccurrencesSelectElement,
                            Resources.Workload.SNewOccurrencesCountElement, Resources.Workload.SNewOccurrencesGroupElement,
                            Resources.Workload.SUnroutedNewNonMandatoryOccurrencesTitle, "1", "13", "1",
                            Resources.Workload.SUnroutedNewNonMandatoryOccurrencesToolTip, "13", "3",
                            Resources.Workload.SUnroutedNewNonMandatoryOccurrencesActionTitle, "1", "ID" });
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, TableName));
        }

        public override void Down()
        {
        }
    }
}
