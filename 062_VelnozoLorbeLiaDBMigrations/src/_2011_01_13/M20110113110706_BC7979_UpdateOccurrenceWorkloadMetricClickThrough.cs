/*
 * Sets RegisterViewType to 1 on every WorkloadMetric row whose ModuleKey is 13, and leaves rows
 * for other modules unchanged.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_01_13
{
    [Migration(20110113110706)]
    public class M20110113110706_BC7979_UpdateOccurrenceWorkloadMetricClickThrough : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery("Update WorkloadMetric SET RegisterViewType = 1 WHERE ModuleKey=13");
        }

        public override void Down()
        {
        }

    }
}
