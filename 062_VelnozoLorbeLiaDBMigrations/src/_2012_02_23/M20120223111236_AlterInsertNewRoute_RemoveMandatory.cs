/*
 * Alters the route insert procedure from a RouteSprocs script. Version order places it before
 * 20120223113131 drops Route.Mandatory, and Down makes no change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_23
{
    [Migration(20120223111236)]
    public class M20120223111236_AlterInsertNewRoute_RemoveMandatory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(RouteSprocs.SAlterInsertNewRoute_RemoveMandatory);
        }

        public override void Down()
        {
            
        }
    }
}
