/*
 * Writes the SMetadataWithPredefinedResponseDataAdded string from the Metadata resources into the
 * Metadata column of the Metadata table.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_06
{
    [Migration(20110606151951)]
    public class M20110606151951_UpdateMetadataAddPredefinedResponseData : Migration
    {
        public override void Up()
        {
            // No where clause is passed, so every row of the Metadata table gets this same value,
            // replacing whatever it held before.
            Database.Update("Metadata", new string[] {"Metadata"}, new string[]
                                                                     {
                                                                         Metadata.SMetadataWithPredefinedResponseDataAdded
                                                                     });
        }

        public override void Down()
        {
        }
    }
}
