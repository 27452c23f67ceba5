/*
 * Sets RecordColumnName to 'AuditID' for WorkloadMetric row 436 through the update template and
 * its appended ID filter; rolling back makes no change.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Migrator.Framework;

    [Migration(20100210104631)]
    public class M20100210104631_UpdateRecordColumnNameValueAuditee: Migration
    {
        public override void Up()
        {
            string updateStatement = "UPDATE WorkloadMetric SET RecordColumnName = '{0}'";
            string updateStatementWithCriteria = updateStatement + " WHERE ID = {1}";

            Database.ExecuteNonQuery(string.Format(updateStatementWithCriteria, "AuditID", 436));
        }

        public override void Down()
        {
        }
    }
}
