using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// Migration to remove the document ownership workload metric
    /// </summary>
    [Migration(20100215114935)]
    public class M20100215114935_DropDocumentOwnershipWorkloadMetric : Migration
    {
        /// <summary>
        /// Runs one way migration script
        /// </summary>
        public override void Down()
        {
        }

        /// <summary>
        /// Deletes document ownership workload metric
        /// </summary>
        public override void Up()
        {
            // The row with ID 437 is removed with no backup, so Down cannot restore it and the
            // step is one way.
            Database.Delete("WorkloadMetric", "ID", "437");
        }
    }
}
