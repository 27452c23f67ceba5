/*
 * Sets Condition, PersonFilter and DepartmentFilter on WorkloadMetric rows 420 and 421. Each row
 * gets its own resource condition and the same two filter paths. Rollback does nothing.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_06
{
    [Migration(20120306102000)]
    public class M20120306102000_UpdateNewOccurrenceMetrics : Migration
    {
        private const string TableName = "WorkloadMetric";
        private const string PersonFilter = @"\Person.ID";
        private const string DepartmentFilter = @"\Person.DepartmentID";

        public override void Up()
        {
            var columns = new[] { "Condition", "PersonFilter", "DepartmentFilter" };
            // Values line up with the columns by position, so 420 gets the mandatory condition and
            // 421 gets the non-mandatory one.
            Database.Update(TableName, columns, new[] { Occurrences.SMetricConditionNewMandatoryOccurrences3, PersonFilter, DepartmentFilter }, @"ID = 420");
            Database.Update(TableName, columns, new[] { Occurrences.SMetricConditionNewNonMandatoryOccurrences3, PersonFilter, DepartmentFilter }, @"ID = 421");
        }

        public override void Down()
        {
        }
    }
}
