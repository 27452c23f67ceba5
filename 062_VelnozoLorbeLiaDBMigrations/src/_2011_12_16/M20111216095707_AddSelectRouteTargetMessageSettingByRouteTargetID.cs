/*
 * Creates the SelectRouteTargetMessageSettingByRouteTargetID stored procedure from the matching
 * Admin resource script, then runs the base class Up. Its version follows the
 * xRouteTargetMessageSetting table.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_16
{
    using Migrator.Framework;

    [Migration(20111216095707)]
    public class M20111216095707_AddSelectRouteTargetMessageSettingByRouteTargetID : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddSelectRouteTargetMessageSettingByRouteTargetID);
            // Only reached if the script succeeded.
            base.Up();

        }

        protected override string SprocName
        {
            get
            {
                return "SelectRouteTargetMessageSettingByRouteTargetID";
            }
        }
    }
}
