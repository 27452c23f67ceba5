/*
 * Runs the RouteSprocs script for the route update-by-key procedure. It is ordered before
 * Route.Mandatory is dropped by 20120223113131, and Down makes no change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_23
{
    [Migration(20120223111655)]
    public class M20120223111655_AlterUpdateRouteByPK_RemoveMandatory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(RouteSprocs.SAlterUpdateRouteByPK_RemoveMandatory);
        }

        public override void Down()
        {
            
        }
    }
}
