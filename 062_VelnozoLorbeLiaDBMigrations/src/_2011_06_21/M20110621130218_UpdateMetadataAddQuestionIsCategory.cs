/*
 * Writes SMetadataIncludingAuditQuestionIsCategory from Metadata20110621Onwards into the Metadata
 * column of the Metadata table.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621130218)]
    public class M20110621130218_UpdateMetadataAddQuestionIsCategory : Migration
    {
        public override void Up()
        {
            // Without a where clause every row is updated, so this value replaces the one written
            // by migration 20110606151951.
            Database.Update("Metadata", new string[] { "Metadata" }, new string[]
                                                                     {
                                                                         Metadata20110621Onwards.SMetadataIncludingAuditQuestionIsCategory
                                                                     });
        }

        public override void Down()
        {
        }
    }
}
