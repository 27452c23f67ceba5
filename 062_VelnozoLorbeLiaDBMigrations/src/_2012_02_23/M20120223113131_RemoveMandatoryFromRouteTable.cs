/*
 * Drops Route.Mandatory. Version order puts it after the migrations that alter the route
 * procedures, and Down does not restore the column.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_23
{
    [Migration(20120223113131)]
    public class M20120223113131_RemoveMandatoryFromRouteTable : Migration
    {
        public override void Up()
        {
            Database.RemoveColumn("Route", "Mandatory");
        }

        public override void Down()
        {
           
        }
    }
}
