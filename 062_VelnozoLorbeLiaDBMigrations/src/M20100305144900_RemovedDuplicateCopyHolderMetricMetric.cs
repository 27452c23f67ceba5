/*
 * Deletes the WorkloadMetric row whose ID is 438.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20100305144900)]
    public class M20100305144900_RemovedDuplicateCopyHolderMetricMetric : Migration
    {
        private const string mTableName = "WorkloadMetric";
        private const int mID = 438;
        #region Migration Members

        public override void Up()
        {
            // Delete matches the ID column against the string "438". If no such row exists,
            // nothing is removed.
            Database.Delete(mTableName, "ID", mID.ToString());
        }

        public override void Down()
        {
        }

        #endregion
    }
}
