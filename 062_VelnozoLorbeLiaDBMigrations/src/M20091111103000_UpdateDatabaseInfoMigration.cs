/*
 * Stamps DatabaseInfo's ScriptVersion and MinorScriptVersion columns with 33 and 0 when applied,
 * and with 32 and 2 when rolled back.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091111103000)]
    public class M20091111103000_UpdateDatabaseInfoMigration : Migration
    {
        public override void Up()
        {
            Database.Update("DatabaseInfo", new string[] { "ScriptVersion", "MinorScriptVersion" }, new string[] { "33", "0" });
        }

        public override void Down()
        {
            // Down must write back the exact pair Up overwrote.
            Database.Update("DatabaseInfo", new string[] { "ScriptVersion", "MinorScriptVersion" }, new string[] { "32", "2" });
        }
    }
}
