/*
 * Up executes the Workload resource SQL for deleting workload settings as one command. Down is
 * empty, so the deletion is not reversed.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_11
{
    [Migration(20100312082305)]
    public class M20100312082305_DeleteWorkloadSettings : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(Workload.SDeleteWorkloadSettings);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
