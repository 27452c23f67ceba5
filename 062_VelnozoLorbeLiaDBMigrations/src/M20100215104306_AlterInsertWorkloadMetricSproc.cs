/*
 * Runs a resource script that alters the workload metric insert procedure; Down runs the paired
 * undo script, so rollback relies on that script reversing the change.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Velnozo.LorbeLia.DBMigrations.Resources;

    using Migrator.Framework;

    [Migration(20100215104306)]
    public class M20100215104306_AlterInsertWorkloadMetricSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Workload.SAlterSprocInsertWorkloadMetric);
        }

        public override void Down()
        {
            Database.ExecuteNonQuery(Workload.SUndoAlterSprocInsertWorkloadMetric);
        }
    }
}
