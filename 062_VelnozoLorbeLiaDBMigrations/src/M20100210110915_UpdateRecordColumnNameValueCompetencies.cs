/*
 * Sets RecordColumnName to 'PersonID' on WorkloadMetric row 388, producing UPDATE WorkloadMetric
 * SET RecordColumnName = 'PersonID' WHERE ID = 388; Down makes no change.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Migrator.Framework;

    [Migration(20100210110915)]
    public class M20100210110915_UpdateRecordColumnNameValueCompetencies: Migration
    {
        public override void Up()
        {
            string updateStatement = "UPDATE WorkloadMetric SET RecordColumnName = '{0}'";
            string updateStatementWithCriteria = updateStatement + " WHERE ID = {1}";

            // Competencies
            Database.ExecuteNonQuery(string.Format(updateStatementWithCriteria, "PersonID", 388));
        }

        public override void Down()
        {
        }
    }
}
