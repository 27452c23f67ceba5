/*
 * Rewrites the Condition of metrics 500 to 503, 520 and 521, replacing the values written when 500
 * to 503 were inserted. Even IDs get the mandatory condition and odd IDs the non-mandatory one;
 * for 500 to 503 this matches the title each row was inserted with.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_04_13
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.Workload;
    [Migration(20120413150701)]
    public class M20120413150701_UpdateNewOccurrenceMetricConditions : Migration
    {
        public override void Up()
        {
            // The resource text is formatted into a quoted SQL literal and the ID into the WHERE
            // clause; an ID with no row updates nothing.
            Database.ExecuteNonQuery(string.Format("UPDATE WorkloadMetric SET Condition = '{0}' WHERE ID = {1}",
                            Resources.SNewMandatoryOccurrencesCondition, "500"));
            Database.ExecuteNonQuery(string.Format("UPDATE WorkloadMetric SET Condition = '{0}' WHERE ID = {1}",
                            Resources.SNewNonMandatoryOccurrencesCondition, "501"));
            Database.ExecuteNonQuery(string.Format("UPDATE WorkloadMetric SET Condition = '{0}' WHERE ID = {1}",
                            Resources.SNewMandatoryOccurrencesCondition, "502"));
            Database.ExecuteNonQuery(string.Format("UPDATE WorkloadMetric SET Condition = '{0}' WHERE ID = {1}",
                            Resources.SNewNonMandatoryOccurrencesCondition, "503"));
            Database.ExecuteNonQuery(string.Format("UPDATE WorkloadMetric SET Condition = '{0}' WHERE ID = {1}",
                            Resources.SNewMandatoryOccurrencesCondition, "520"));
            Database.ExecuteNonQuery(string.Format("UPDATE WorkloadMetric SET Condition = '{0}' WHERE ID = {1}",
                            Resources.SNewNonMandatoryOccurrencesCondition, "521"));
        }

        public override void Down()
        {
        }
    }
}
