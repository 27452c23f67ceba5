/*
 * Runs a resource script that alters the application server settings select procedure to include
 * the catch-all. Down is empty, so rollback keeps the change.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_29
{
    [Migration(20120329095421)]
    public class M20120329095421_UpdateSelectApplicationServerSettings : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(AccountTemplate.SAlterSelectApplicationServerSettingsToIncludeCatchAll);
        }

        public override void Down()
        {
        }
    }
}
