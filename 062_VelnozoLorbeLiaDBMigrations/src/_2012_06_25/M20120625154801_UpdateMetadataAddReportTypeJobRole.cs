/*
 * Overwrites the Metadata column of the Metadata table with Metadata26062012.UpdatedMetadata, and
 * no filter limits the update to one row.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_06_25
{
    [Migration(20120625154801)]
    public class M20120625154801_UpdateMetadataAddReportTypeJobRole : Migration
    {
        public override void Up()
        {
            Database.Update("Metadata", new[] { "Metadata" }, new[] { Metadata26062012.UpdatedMetadata });
        }

        public override void Down()
        {
        }
    }
}
