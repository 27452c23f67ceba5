/*
 * Rewrites the Condition column of WorkloadMetric rows 419, 420 and 421 with strings from the
 * Occurrences resources. Row 421 is the one inserted by 20120220155942. An ID with no matching row
 * simply updates nothing, and Down leaves the new conditions in place.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_27
{
    [Migration(20120227134310)]
    public class M20120227134310_RouteOccurrenceMetrics : Migration
    {
        const string TableName = "WorkloadMetric";

        public override void Up()
        {
            Database.Update(TableName, new[]{"Condition"}, new[]{Occurrences.SMetricConditionNewOccurrences}, "ID = 419");
            Database.Update(TableName, new[] { "Condition" }, new[] { Occurrences.SMetricConditionNewMandatoryOccurrences }, "ID = 420");
            Database.Update(TableName, new[] { "Condition" }, new[] { Occurrences.SMetricConditionNewNonMandatoryOccurrences }, "ID = 421");
            
        }

        public override void Down()
        {
            
        }
    }
}
