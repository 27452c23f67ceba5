/*
 * Overwrites the Metadata column of every Metadata row with the MetadataIncludingDocumentTagsFK
 * resource text, replacing the value written by the previous day's migration.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2011_10_25
{
    [Migration( 20111025091431 )]
    public class M20111025091431_AddDocumentTagsToMetadataFK : Migration
    {
        public override void Up()
        {
            Database.Update( "Metadata", new[] { "Metadata" }, new[] { Metadata20111024Onwards.MetadataIncludingDocumentTagsFK } );
        }
        public override void Down()
        {

        }

    }
}
