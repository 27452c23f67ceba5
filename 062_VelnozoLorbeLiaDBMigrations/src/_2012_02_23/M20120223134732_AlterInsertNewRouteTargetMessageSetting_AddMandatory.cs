/*
 * Alters the route target message setting insert procedure through a RouteSprocs script. It runs
 * after 20120223111915 adds the Mandatory column, and Down is empty.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_23
{
    [Migration(20120223134732)]
    public class M20120223134732_AlterInsertNewRouteTargetMessageSetting_AddMandatory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(RouteSprocs.SAlterInsertNewRouteTargetMessageSetting_AddMandatory);
        }

        public override void Down()
        {
            
        }
    }
}
