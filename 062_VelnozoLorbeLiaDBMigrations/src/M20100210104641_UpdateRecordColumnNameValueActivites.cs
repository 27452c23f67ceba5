/*
 * Sets RecordColumnName to 'EquipmentID' on WorkloadMetric rows 401 and 402, with one filtered
 * update per row; Down makes no change.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Migrator.Framework;

    [Migration(20100210104641)]
    public class M20100210104641_UpdateRecordColumnNameValueActivites: Migration
    {
        public override void Up()
        {
            string updateStatement = "UPDATE WorkloadMetric SET RecordColumnName = '{0}'";
            string updateStatementWithCriteria = updateStatement + " WHERE ID = {1}";

            // Activities Due and Activities Overdue
            Database.ExecuteNonQuery(string.Format(updateStatementWithCriteria, "EquipmentID", 401));
            // The second call reuses the same template, so only the ID changes, giving WHERE ID =
            // 402.
            Database.ExecuteNonQuery(string.Format(updateStatementWithCriteria, "EquipmentID", 402));
        }

        public override void Down()
        {
        }
    }
}
