/*
 * Alters the route target message setting update procedure from a RouteSprocs script, after
 * 20120223111915 adds Mandatory. Rolling back this version changes nothing.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_23
{
    [Migration(20120223135023)]
    public class M20120223135023_AlterUpdateRouteTargetMessageSetting_AddMandatory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(RouteSprocs.SAlterUpdateRouteTargetMessageSetting_AddMandatory);
        }

        public override void Down()
        {
            
        }
    }
}
