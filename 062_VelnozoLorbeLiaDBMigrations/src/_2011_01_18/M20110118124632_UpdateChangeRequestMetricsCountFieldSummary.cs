/*
 * Stores 1073741825 in CountFieldSummary for WorkloadMetric rows 369, 370 and 440 only; the number
 * is converted to a string because Update takes string values.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_01_18
{
    [Migration(20110118124632)]
    public class M20110118124632_UpdateChangeRequestMetricsCountFieldSummary : Migration
    {
        public override void Up()
        {
            Database.Update("WorkloadMetric", new[] { "CountFieldSummary" }, new[] { 1073741825.ToString() }, "ID IN (369, 370, 440)");
        }

        public override void Down()
        {
        }
    }
}
