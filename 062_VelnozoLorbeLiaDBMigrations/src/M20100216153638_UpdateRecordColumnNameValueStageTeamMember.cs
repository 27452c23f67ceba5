/*
 * Points RecordColumnName of WorkloadMetric row 447 at "StageID". Down makes no change.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Migrator.Framework;

    [Migration(20100216153638)]
    public class M20100216153638_UpdateRecordColumnNameValueStageTeamMember : Migration
    {
        public override void Up()
        {
            string updateStatement = @"UPDATE WorkloadMetric SET RecordColumnName = '{0}'";
            string whereClause = updateStatement + " WHERE ID = {1}";

            // This formats to UPDATE WorkloadMetric SET RecordColumnName = 'StageID' WHERE ID =
            // 447. If no row has ID 447, nothing is updated.
            Database.ExecuteNonQuery(string.Format(whereClause, "StageID", 447));
        }

        public override void Down()
        { }
    }
}
