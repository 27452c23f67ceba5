/*
 * Writes a single Metadata resource string into the Metadata column; because there is no where
 * clause, every row of the Metadata table receives the same value.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_01_18
{
    [Migration(20110118113256)]
    public class M20110118113256_UpdateMetadataBC7439 : Migration
    {
        public override void Up()
        {
            Database.Update("Metadata", new[] { "Metadata" }, new[] { Metadata.SMetadataBC7439 });
        }

        public override void Down()
        {
        }
    }
}
