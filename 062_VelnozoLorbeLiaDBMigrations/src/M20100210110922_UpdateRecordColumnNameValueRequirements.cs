/*
 * Sets RecordColumnName to 'PersonID' on WorkloadMetric row 389 using the formatted update
 * template; the template quotes the value but leaves the ID unquoted.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Migrator.Framework;

    [Migration(20100210110922)]
    public class M20100210110922_UpdateRecordColumnNameValueRequirements: Migration
    {
        public override void Up()
        {
            string updateStatement = "UPDATE WorkloadMetric SET RecordColumnName = '{0}'";
            string updateStatementWithCriteria = updateStatement + " WHERE ID = {1}";

            Database.ExecuteNonQuery(string.Format(updateStatementWithCriteria, "PersonID", 389));
        }

        public override void Down()
        {
        }
    }
}
