/*
 * Creates the DeleteRouteTargetMessageSettingByRouteTargetID stored procedure from the matching
 * Admin resource script, then runs the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_16
{
    using Migrator.Framework;

    [Migration(20111216110802)]
    public class M20111216110802_AddDeleteRouteTargetMessageSettingByRouteTargetID : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddDeleteRouteTargetMessageSettingByRouteTargetID);
            base.Up();

        }

        protected override string SprocName
        {
            get
            {
                // Keyed by RouteTargetID, the column that the xRouteTargetMessageSetting foreign
                // key ties to RouteTarget.ID.
                return "DeleteRouteTargetMessageSettingByRouteTargetID";
            }
        }
    }
}
