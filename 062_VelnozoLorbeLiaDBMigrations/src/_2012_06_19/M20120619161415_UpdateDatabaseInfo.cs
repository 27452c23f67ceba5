/*
 * Sets MinorScriptVersion in DatabaseInfo to 3 on Up and to 1 on Down; no filter is passed, so
 * neither update is limited to one row.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_06_19
{
    [Migration(20120619161415)]
    public class M20120619161415_UpdateDatabaseInfo : Migration
    {
        public override void Up()
        {
            Database.Update("DatabaseInfo", new[] { "MinorScriptVersion" }, new[] { "3" });
        }

        public override void Down()
        {
            Database.Update("DatabaseInfo", new[] { "MinorScriptVersion" }, new[] { "1" });
        }
    }
}
