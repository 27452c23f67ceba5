/*
 * Sets MinorScriptVersion to 1 in DatabaseInfo. The update has no where clause, so it writes every
 * row of that table, and Down writes 0 back to all rows the same way.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_11_19
{
    [Migration(20101119102626)]
    public class M20101119102626_UpdateDatabaseVersion571 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.Update("DatabaseInfo", new[] { "MinorScriptVersion" }, new[] { "1" });
        }

        public override void Down()
        {
            Database.Update("DatabaseInfo", new[] { "MinorScriptVersion" }, new[] { "0" });
        }

        #endregion
    }
}
