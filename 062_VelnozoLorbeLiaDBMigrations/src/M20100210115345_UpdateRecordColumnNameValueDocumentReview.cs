/*
 * Sets RecordColumnName to 'DocumentID' on WorkloadMetric row 368; the ID filter is appended to
 * the template so that only that row changes, and Down is empty.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Migrator.Framework;

    [Migration(20100210115345)]
    public class M20100210115345_UpdateRecordColumnNameValueDocumentReview: Migration
    {
        public override void Up()
        {
            string updateStatement = "UPDATE WorkloadMetric SET RecordColumnName = '{0}'";
            string updateStatementWithCriteria = updateStatement + " WHERE ID = {1}";

            // Documents Requiring Review
            Database.ExecuteNonQuery(string.Format(updateStatementWithCriteria, "DocumentID", 368));
        }

        public override void Down()
        {
        }
    }
}
