/*
 * Adds a string RecordColumnName column to WorkloadMetric and removes it on rollback; the shared
 * constants keep both directions on the same table and column.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using System.Data;

    using Migrator.Framework;

    [Migration(20100209115209)]
    public class M20100209115209_AddRecordColumnNameColumnToWorkloadMetric : Migration
    {
        private const string CColumnName = "RecordColumnName";

        private const string CTableName = "WorkloadMetric";
        public override void Up()
        {
            Database.AddColumn(CTableName, CColumnName, DbType.String);
        }

        public override void Down()
        {            
            Database.RemoveColumn(CTableName, CColumnName);
        }
    }
}
