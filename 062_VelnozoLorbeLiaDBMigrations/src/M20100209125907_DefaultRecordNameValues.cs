/*
 * Fills RecordColumnName with 'ID' for every WorkloadMetric row, then overrides row 446 with
 * 'EventTemplateID'.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Migrator.Framework;

    [Migration(20100209125907)]
    public class M20100209125907_DefaultRecordNameValues : Migration
    {
        public override void Up()
        {
            string updateStatement = "UPDATE WorkloadMetric SET RecordColumnName = '{0}'";
            string updateStatementWithCriteria = updateStatement + " WHERE ID = {1}";

            Database.ExecuteNonQuery(string.Format(updateStatement, "ID"));

            // This must follow the unfiltered update or it would be overwritten; {0} becomes
            // EventTemplateID and {1} becomes 446.
            Database.ExecuteNonQuery(string.Format(updateStatementWithCriteria, "EventTemplateID", 446));
        }

        public override void Down()
        {
        }
    }
}
