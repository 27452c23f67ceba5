/*
 * Writes the MetadataIncludingDocumentTags resource text into the Metadata column. No where clause
 * is given, so every row of the Metadata table gets it.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_10_24
{
    [Migration( 20111024154436 )]
    public class M20111024154436_AddDocumentTagsToMetadata : Migration
    {
        public override void Up()
        {
            Database.Update( "Metadata", new[] { "Metadata" }, new[] { Metadata20111024Onwards.MetadataIncludingDocumentTags } );
        }
        public override void Down()
        {

        }

    }
}
