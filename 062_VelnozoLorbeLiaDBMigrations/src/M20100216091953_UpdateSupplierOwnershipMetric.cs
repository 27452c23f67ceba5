using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// Migration to update supplier ownership metric
    /// </summary>
    [Migration(20100216091953)]
    public class M20100216091953_UpdateSupplierOwnershipMetric : Migration
    {
        /// <summary>
        /// Only the PersonFilter of row 442 changes; the old value is not kept, so Down does
        /// nothing.
        /// </summary>
        string mTableName = "WorkloadMetric";

        /// <summary>
        /// Nothing to run down.
        /// </summary>
        public override void Down()
        {
        }

        /// <summary>
        /// Runs up script
        /// </summary>
        public override void Up()
        {
            // The Condition of row 442 is set by the migration with ID 20100216144157; this one
            // changes only the PersonFilter.
            Database.Update(mTableName, 
                new string[] { "PersonFilter" }, 
                new string[] { Resources.Workload.SSupplierAccountManagerPersonFilter }, 
                "ID = 442");
        }
    }
}
