/*
 * Sets Enabled to 0 wherever it is null in the action, message and escalation route target setting
 * tables. Every row then holds an explicit 0. Rollback is empty.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_21
{
    [Migration(20120321090532)]
    public class M20120321090532_FixNullForFalseValues : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery("Update xRouteTargetActionSetting Set Enabled = 0 where Enabled IS NULL");
            Database.ExecuteNonQuery("Update xRouteTargetMessageSetting Set Enabled = 0 where Enabled IS NULL");
            Database.ExecuteNonQuery("Update xRouteTargetEscalationSetting Set Enabled = 0 where Enabled IS NULL");
        }

        public override void Down()
        {
        }
    }
}
