/*
 * Alters the route select-by-key procedure through a RouteSprocs script, ahead of 20120223113131,
 * which drops Route.Mandatory. Down is empty.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_23
{
    [Migration(20120223111427)]
    public class M20120223111427_AlterSelectRouteByPK_RemoveMandatory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(RouteSprocs.SAlterSelectRouteByPK_RemoveMandatory);
        }

        public override void Down()
        {
            
        }
    }
}
