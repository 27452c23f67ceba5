/*
 * Sets Availability to 0 on metric 423 and replaces the titles of metrics 500 and 501 with literal
 * text, while 502 and 503 keep the titles inserted from resources.
 */
using Migrator.Framework;
using Resources = Velnozo.LorbeLia.DBMigrations.Resources.Workload;

namespace Velnozo.LorbeLia.DBMigrations._2012_04_13
{
    [Migration(20120413110600)]
    public class M20120413110600_ModifyNewWorkloadMetricTitlesAndTooltips : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery("UPDATE WorkloadMetric SET Availability = 0 WHERE ID = 423");
            Database.ExecuteNonQuery("UPDATE WorkloadMetric SET Title = 'New Mandatory {Occurrences}' WHERE ID = 500");
            Database.ExecuteNonQuery("UPDATE WorkloadMetric SET Title = 'New Non-Mandatory {Occurrences}' WHERE ID = 501");
        }

        public override void Down()
        {
        }
    }
}
