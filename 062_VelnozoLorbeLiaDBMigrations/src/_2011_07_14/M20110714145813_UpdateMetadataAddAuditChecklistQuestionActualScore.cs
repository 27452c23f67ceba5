/*
 * Replaces the Metadata value in every row of the Metadata table with a resource variant that
 * includes the checklist question actual score.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_14
{
    [Migration(20110714145813)]
    public class M20110714145813_UpdateMetadataAddAuditChecklistQuestionActualScore : Migration
    {
        public override void Up()
        {
            // No condition is passed, so all rows are overwritten with the same resource text.
            Database.Update(
                "Metadata",
                new[] { "Metadata" },
                new[] { DBMigrations.Resources.Metadata20110630Onwards.MetadataIncludingAuditChecklistQuestionActualScore });
        }

        public override void Down()
        {
        }
    }
}
