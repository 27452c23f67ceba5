/*
 * Writes a stored resource value into the Metadata column of the Metadata table.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_30
{
    [Migration(20110630132428)]
    public class M20110630132428_UpdateMetadataWIthQuestionIDColumn : Migration
    {
        public override void Up()
        {
            // No condition is passed, so every row in the table gets the same value.
            Database.Update("Metadata",
                            new[] { "Metadata" },
                            new[] { Resources.Metadata20110630Onwards.Metadata });
        }

        public override void Down()
        {
        }
    }
}
