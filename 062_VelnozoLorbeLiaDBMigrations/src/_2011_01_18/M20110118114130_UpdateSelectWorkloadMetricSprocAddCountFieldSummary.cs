/*
 * Alters the SelectWorkloadMetric procedure through a Workload resource script; it runs after
 * migration 20110118105729 adds CountFieldSummary, since migrations apply in version order.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_01_18
{
    [Migration(20110118114130)]
    public class M20110118114130_UpdateSelectWorkloadMetricSprocAddCountFieldSummary : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Workload.SUpdateSelectWorkloadMetricSprocBC7439);
        }

        public override void Down()
        {
        }
    }
}
