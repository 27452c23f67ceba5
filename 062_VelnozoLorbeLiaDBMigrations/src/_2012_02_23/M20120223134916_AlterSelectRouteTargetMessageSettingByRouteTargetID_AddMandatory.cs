/*
 * Runs the RouteSprocs script for the route target message setting selection by route target. It
 * is ordered after the Mandatory column is added, and Down makes no change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_23
{
    [Migration(20120223134916)]
    public class M20120223134916_AlterSelectRouteTargetMessageSettingByRouteTargetID_AddMandatory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(RouteSprocs.SAlterSelectRouteTargetMessageSettingByRouteTargetID_AddMandatory);
        }

        public override void Down()
        {
            
        }
    }
}
