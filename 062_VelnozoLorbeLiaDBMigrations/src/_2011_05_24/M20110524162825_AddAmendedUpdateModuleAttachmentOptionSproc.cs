/*
 * Runs the grant statement MigrationConstants builds for UpdateModuleAttachmentOption; the
 * procedure itself is not changed here, and Down is empty.
 */
using Migrator.Framework;


namespace Velnozo.LorbeLia.DBMigrations._2011_05_24
{
    [Migration(20110524162825)]
    public class M20110524162825_AddAmendedUpdateModuleAttachmentOptionSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(
                MigrationConstants.GetGrantSprocPermissionStatement("UpdateModuleAttachmentOption")
            );
        }

        public override void Down()
        {
        }
    }
}
