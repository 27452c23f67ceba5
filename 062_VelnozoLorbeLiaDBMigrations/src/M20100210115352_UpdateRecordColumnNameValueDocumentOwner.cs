/*
 * Sets RecordColumnName to 'DocumentID' on WorkloadMetric row 437 through the update template and
 * its ID filter; rolling back leaves the column value unchanged.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Migrator.Framework;

    [Migration(20100210115352)]
    public class M20100210115352_UpdateRecordColumnNameValueDocumentOwner: Migration
    {
        public override void Up()
        {
            string updateStatement = "UPDATE WorkloadMetric SET RecordColumnName = '{0}'";
            string updateStatementWithCriteria = updateStatement + " WHERE ID = {1}";

            // Documents To Review
            Database.ExecuteNonQuery(string.Format(updateStatementWithCriteria, "DocumentID", 437));
        }

        public override void Down()
        {
        }
    }
}
