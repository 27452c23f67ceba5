/*
 * Overwrites the Metadata column of the Metadata table with the Metadata20120725Onwards supplier
 * attachment text, replacing whatever an earlier metadata migration wrote there.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_25
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.Metadata20120725Onwards;
    [Migration(20120725135800)]
    public class M20120725135800_UpdateSupplierAttachmentMetadata : Migration
    {
        public override void Up()
        {
            Database.Update("Metadata", new[] { "Metadata" }, new[] { Resources.MetadataSupplierAttachmentUpdate });
        }

        public override void Down()
        {
        }
    }
}
