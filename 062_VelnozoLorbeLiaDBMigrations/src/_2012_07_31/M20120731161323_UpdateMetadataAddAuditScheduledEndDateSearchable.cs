/*
 * Overwrites the Metadata column of the Metadata table with Metadata20120731.SUpdatedMetadata,
 * replacing the text written by the 20120725135800 migration.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_31
{
    [Migration(20120731161323)]
    public class M20120731161323_UpdateMetadataAddAuditScheduledEndDateSearchable : Migration
    {
        public override void Up()
        {
            Database.Update("Metadata", new[] { "Metadata" }, new[] { Metadata20120731.SUpdatedMetadata });
        }

        public override void Down()
        {
        }
    }
}
