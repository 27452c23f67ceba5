/*
 * Runs a resource script that alters SelectAccountTemplateByPK to include the routing catch-all.
 * Down is empty, so rollback keeps the altered procedure.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_08
{
    [Migration(20120308104603)]
    public class M20120308104603_AlterSelectAccountTemplateByPK : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(AccountTemplate.SAlterSelectAccountTemplateByPKToIncludeRoutingCatchAll);
        }

        public override void Down()
        {
        }
    }
}
