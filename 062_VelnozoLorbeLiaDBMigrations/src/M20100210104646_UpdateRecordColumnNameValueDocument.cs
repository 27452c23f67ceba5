/*
 * Sets RecordColumnName to 'RevisionID' on WorkloadMetric row 363 by formatting the update
 * template and its ID filter; rolling back leaves the value as set.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Migrator.Framework;

    [Migration(20100210104646)]
    public class M20100210104646_UpdateRecordColumnNameValueDocument: Migration
    {
        public override void Up()
        {
            string updateStatement = "UPDATE WorkloadMetric SET RecordColumnName = '{0}'";
            string updateStatementWithCriteria = updateStatement + " WHERE ID = {1}";

            // Documents
            Database.ExecuteNonQuery(string.Format(updateStatementWithCriteria, "RevisionID", 363));
        }

        public override void Down()
        {
        }
    }
}
