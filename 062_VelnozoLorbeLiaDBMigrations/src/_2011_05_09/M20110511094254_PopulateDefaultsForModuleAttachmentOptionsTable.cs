/*
 * Fills ModuleAttachmentOptions with default rows from an Attachments resource script, so it must
 * run after migration 20110511093153 has created the table.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_09
{
    [Migration(20110511094254)]
    public class M20110511094254_PopulateDefaultsForModuleAttachmentOptionsTable:Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Attachments.SInsertModuleAttachmentOptions);
        }

        public override void Down()
        {
        }
    }
}
