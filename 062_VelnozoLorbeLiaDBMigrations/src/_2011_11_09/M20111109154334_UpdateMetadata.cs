/*
 * Overwrites the Metadata column of every Metadata row with the Metadata20111109 resource text;
 * with no where clause, no row keeps its earlier value.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_11_09
{
    [Migration( 20111109154334 )]
    public class M20111109154334_UpdateMetadata : Migration
    {
        public override void Up()
        {
            Database.Update( "Metadata", new[] { "Metadata" }, new[] { Metadata20111024Onwards.Metadata20111109 } );
        }
        public override void Down()
        {

        }

    }
}
