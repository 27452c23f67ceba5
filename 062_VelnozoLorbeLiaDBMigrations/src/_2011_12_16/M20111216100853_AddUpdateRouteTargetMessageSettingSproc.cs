/*
 * Creates the UpdateRouteTargetMessageSetting stored procedure from
 * Admin.SAddUpdateRouteTargetMessageSettingSproc, then runs the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_16
{
    using Migrator.Framework;

    [Migration(20111216100853)]
    public class M20111216100853_AddUpdateRouteTargetMessageSettingSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddUpdateRouteTargetMessageSettingSproc);
            base.Up();

        }

        protected override string SprocName
        {
            get
            {
                // Versions 20111216095707 to 20111216100853 add the select, insert and update
                // procedures for these settings, in that order.
                return "UpdateRouteTargetMessageSetting";
            }
        }
    }
}
