/*
 * Adds a NOT NULL integer column CountFieldSummary to WorkloadMetric; the trailing 0 is its
 * default, so existing rows receive 0 and the constraint holds.
 */
using Migrator.Framework;
using System.Data;

namespace Velnozo.LorbeLia.DBMigrations._2011_01_18
{
    [Migration(20110118105729)]
    public class M20110118105729_UpdateWorkloadMetricSchemaAddCountFieldSummaryColumn : Migration
    {
        public override void Up()
        {
            Database.AddColumn("WorkloadMetric", "CountFieldSummary", DbType.Int32, 0, ColumnProperty.NotNull, 0);
        }

        public override void Down()
        {
        }
    }
}
