/*
 * Writes the Metadata resource string into the Metadata column of the Metadata table, passing no
 * row criteria; Down makes no change.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Migrator.Framework;

    using Resources;

    [Migration(20100209143500)]
    public class M20100209143500_UpdateMetadata : Migration
    {
        public override void Up()
        {
            Database.Update("Metadata", new string[] { "Metadata" }, new string[] { Metadata.SMetaData });
        }

        public override void Down()
        {            
        }
    }
}
