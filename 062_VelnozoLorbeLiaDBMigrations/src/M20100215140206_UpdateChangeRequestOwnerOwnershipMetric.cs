using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// Updates the change request ownership metric
    /// </summary>
    [Migration(20100215140206)]
    public class M20100215140206_UpdateChangeRequestOwnerOwnershipMetric : Migration
    {
        /// <summary>
        /// Only the Condition of row 440 is overwritten; the old value is not kept, so Down does
        /// nothing.
        /// </summary>
        string mTableName = "WorkloadMetric";

        /// <summary>
        /// Runs one way migration script
        /// </summary>
        public override void Down()
        {
            
        }

        /// <summary>
        /// Updates the condition of the change request owner metric
        /// </summary>
        public override void Up()
        {
            // If row 440 does not exist, the update matches no rows and the step passes without
            // changing anything.
            Database.Update(mTableName,
                new string[] { "Condition" }, 
                new string[] { Resources.Workload.SUpdateChangeRequestOwnerCondition }, 
                "ID = 440");
        }
    }
}
