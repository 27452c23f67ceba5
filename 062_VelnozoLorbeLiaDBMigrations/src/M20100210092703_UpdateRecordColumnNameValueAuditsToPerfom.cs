/*
 * Sets RecordColumnName to 'AuditID' on WorkloadMetric row 375: the template's {0} takes the value
 * and the appended filter's {1} takes the ID, giving WHERE ID = 375.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Migrator.Framework;

    [Migration(20100210092703)]
    public class M20100210092703_UpdateRecordColumnNameValueAuditsToPerfom : Migration
    {
        public override void Up()
        {
            string updateStatement = "UPDATE WorkloadMetric SET RecordColumnName = '{0}'";
            string updateStatementWithCriteria = updateStatement + " WHERE ID = {1}";

            // Audits To Perform
            Database.ExecuteNonQuery(string.Format(updateStatementWithCriteria, "AuditID", 375));
        }

        public override void Down()
        {
        }
    }
}
