/*
 * Writes SMetadataIncludingIncidentRaisedFromQuestionIDColumn from Metadata20110621Onwards into
 * the Metadata column of the Metadata table.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_28
{
    [Migration(20110628134806)]
    public class M20110628134806_UpdateMetadataAddNCIncidentRaisedFromQuestionIDColumn : Migration
    {
        public override void Up()
        {
            // No where clause is passed, so every row is overwritten, replacing the value that
            // migration 20110621130218 wrote.
            Database.Update("Metadata", new string[] { "Metadata" }, new string[]
                                                                     {
                                                                         Metadata20110621Onwards.SMetadataIncludingIncidentRaisedFromQuestionIDColumn
                                                                     });
        }

        public override void Down()
        {
        }
    }
}
