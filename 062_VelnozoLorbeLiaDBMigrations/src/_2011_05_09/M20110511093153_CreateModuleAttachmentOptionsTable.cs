/*
 * Creates the ModuleAttachmentOptions table from an Attachments resource script; its version
 * number, not its folder, decides when it runs among the others.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_09
{
    [Migration(20110511093153)]
    public class M20110511093153_CreateModuleAttachmentOptionsTable:Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Attachments.SCreateModuleAttachmentOptionsTable);
        }

        public override void Down()
        {
        }
    }
}
