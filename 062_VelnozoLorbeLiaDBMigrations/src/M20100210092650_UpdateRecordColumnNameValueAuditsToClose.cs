/*
 * Sets RecordColumnName to 'AuditID' on WorkloadMetric row 377 by formatting the update template
 * with the value and the ID; Down leaves the value in place.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Migrator.Framework;

    [Migration(20100210092650)]
    public class M20100210092650_UpdateRecordColumnNameValueAuditsToClose : Migration
    {
        public override void Up()
        {
            string updateStatement = "UPDATE WorkloadMetric SET RecordColumnName = '{0}'";
            string updateStatementWithCriteria = updateStatement + " WHERE ID = {1}";

            // Closed Audit Findings
            Database.ExecuteNonQuery(string.Format(updateStatementWithCriteria, "AuditID", 377));
        }

        public override void Down()
        {
        }
    }
}
