/*
 * Runs a resource script that alters the workload metric select procedure, and on rollback runs
 * the paired undo script, so rollback depends on that script reversing it.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Velnozo.LorbeLia.DBMigrations.Resources;

    using Migrator.Framework;

    [Migration(20100209115348)]
    public class M20100209115348_AlterSelectWorkloadMetricSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Workload.SAlterSprocSelectWorkloadMetric);
        }

        public override void Down()
        {
            Database.ExecuteNonQuery(Workload.SUndoAlterSprocSelectWorkloadMetric);
        }
    }
}
